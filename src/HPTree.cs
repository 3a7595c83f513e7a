/*
 * Generic tree node holding a value, a parent link, a child list and a depth stored in floor.
 * AddNode attaches children and sets their parent and depth to one below this node. Assigning
 * floor pushes the new depth down through every descendant recursively.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HPTree<T>
{
    private int depth;
    /// <summary>
    /// 层级；设置时子节点的层级随之更新
    /// </summary>
    public int floor
    {
        // For example, a root with floor 0 has a child at 1 and a grandchild at 2. Setting the
        // root to 5 makes them 6 and 7. The null check matters because the data constructor sets
        // floor before nodes exists.
        set { depth = value; if (nodes != null) foreach (HPTree<T> node in nodes) node.floor = value + 1; }
        get { return depth; }
    }

    /// <summary>
    /// 父节点
    /// </summary>
    private HPTree<T> parent;
    public HPTree<T> Parent
    {
        get{return parent;}
    }

    /// <summary>
    /// 数据
    /// </summary>
    public T Data { set; get; }

    /// <summary>
    /// 子节点
    /// </summary>
    private List<HPTree<T>> nodes;
    public List<HPTree<T>> Nodes
    {
        get {return nodes; }
    }

    /// <summary>
    /// 构造
    /// </summary>
    public HPTree()
    {
        // Data keeps its default value and floor stays 0.
        nodes = new List<HPTree<T>>();
    }

    /// <summary>
    /// 构造
    /// </summary>
    public HPTree(T data)
    {
        Data = data;
        floor = 0;
        nodes = new List<HPTree<T>>();
    }

    /// <summary>
    /// 增加节点
    /// </summary>
    public void AddNode(HPTree<T> node)
    {
        // Contains uses Equals, so adding a node already in the list changes neither its parent
        // nor its depth.
        if (!nodes.Contains(node))
        {
            node.parent = this;
            node.floor = floor + 1;
            nodes.Add(node);
        }
    }

    /// <summary>
    /// 增加节点
    /// </summary>
    public void AddNode(List<HPTree<T>> nodes)
    {
        foreach (HPTree<T> node in nodes)
        {
            if (!this.nodes.Contains(node))
            {
                node.parent = this;
                node.floor = floor + 1;
            
                this.nodes.Add(node);
            }
        }
    }

    /// <summary>
    /// 移除
    /// </summary>
    public void Remove(HPTree<T> node)
    {
        if (nodes.Contains(node))
        {
            nodes.Remove(node);
        }
    }

    /// <summary>
    /// 移除全部子节点
    /// </summary>
    public void RemoveAll()
    {
        nodes.Clear();
    }

}
