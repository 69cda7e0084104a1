using System;
using UnityEngine;

public static class JsonHelper
{
    //1.Wrapper
    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }

    //2.Top-level JSON array as T[]; JsonUtility reads objects only, so the array is wrapped in one
    public static T[] getJsonArray<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}");
        return wrapper.array;
    }
}
