/*
 * Thin wrappers around LitJson's JsonMapper for turning objects into JSON text and back.
 */
using UnityEngine;
using LitJson;
using System;

class JsonParser
{

    public static string ToString(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    public static T ToObject<T>(string str)
    {
        T t = default(T);
        try
        {
            t = CheckResult<T>(str);
        }
        catch (Exception e)
        {
            Debug.LogError("Json To Object Err: " + e.StackTrace);
        }
        return t;
    }

    private static T CheckResult<T>(string str)
    {
        return JsonMapper.ToObject<T>(str);
    }
}
