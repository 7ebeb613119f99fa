using System;
using UnityEngine;

public class NativeStringMessageReciever : MonoBehaviour
{
    public string message;
    public bool recieved;
    public Action<string> action;

    static int IncrementalValue = 0;

    public static NativeStringMessageReciever Create()
    {
		return new GameObject(string.Format(Application.identifier + ".{0}{1}", "NativeMessage", ++IncrementalValue)).AddComponent<NativeStringMessageReciever>();
    }

    public static NativeStringMessageReciever Create(string name)
    {
        return new GameObject(string.Format(Application.identifier + ".{0}", name, ++IncrementalValue)).AddComponent<NativeStringMessageReciever>();
    }

    public string methodName {
        get { return "recieveNativeMessage"; }
    }

    public void recieveNativeMessage(string message)
    {
        this.message = message;
        recieved = true;

        #if UNITY_EDITOR
        Debug.LogError("NativeStringMessageReciever: " + message);
        #endif

        if (action != null) action(message);
    }
}
