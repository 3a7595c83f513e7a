/*
 * Builds a reply tree for each chapter of three SMS tables, so a conversation can be walked from
 * message 0 through its replies. Init must run before the _smsData lists are read. LoadSms parses
 * a jagged array of chapters and wraps every message in a node first. It then links children in a
 * second pass, so a message may point to one that comes later in the array.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 短信数据。Resources/Data/SmsData0-2.json 是每个女孩的章节数组，一个章节是一组短信（SmsDataItem），
/// 第 0 条是根。每条短信按 smsMap 把同一章节里回复它的短信挂为子节点。
/// </summary>
public static class InitDataManager
{
    public static List<HPTree<SmsDataItem>[]> _smsData0;
    public static List<HPTree<SmsDataItem>[]> _smsData1;
    public static List<HPTree<SmsDataItem>[]> _smsData2;

    public static void Init()
    {
        _smsData0 = LoadSms("SmsData0");
        _smsData1 = LoadSms("SmsData1");
        _smsData2 = LoadSms("SmsData2");
    }

    static List<HPTree<SmsDataItem>[]> LoadSms(string tableName)
    {
        SmsDataItem[][] stages = JsonParser.ToObject<SmsDataItem[][]>(Resources.Load<TextAsset>("Data/" + tableName).text);
        List<HPTree<SmsDataItem>[]> list = new List<HPTree<SmsDataItem>[]>();
        foreach (SmsDataItem[] items in stages)
        {
            HPTree<SmsDataItem>[] nodes = new HPTree<SmsDataItem>[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                nodes[i] = new HPTree<SmsDataItem>(items[i]);
            }
            for (int i = 0; i < items.Length; i++)
            {
                foreach (int child in items[i].smsMap)
                {
                    // -1 marks an empty slot; any other value must be a valid index in the same
                    // chapter, or nodes[child] throws.
                    if (child != -1)
                    {
                        nodes[i].AddNode(nodes[child]);
                    }
                }
            }
            list.Add(nodes);
        }
        return list;
    }
}
