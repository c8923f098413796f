/*
 * Thin static wrapper over a Java class reached through Unity's JNI bridge. The static constructor
 * binds the class once, and each method passes a method name and arguments straight to it.
 */
using UnityEngine;

public class AndroidUtil
{
    public static AndroidJavaObject instance_AndroidUtil;
    static AndroidUtil()
    {
        instance_AndroidUtil = new AndroidJavaClass("com.unity.util.AndroidUtil");
    }

    public static void CallStatic(string method, params object[] arg)
    {
        instance_AndroidUtil.CallStatic(method, arg);
    }
    public static T CallStatic<T>(string method, params object[] arg)
    {
        return instance_AndroidUtil.CallStatic<T>(method, arg);
    }
    public static T Call<T>(string method, params object[] arg)
    {
        return instance_AndroidUtil.Call<T>(method, arg);
    }
}
