/*
 * Static bridge to a Java SDK class that absorbs failures. If the class cannot be bound, the
 * handle stays null. Any exception during a forwarded call is logged, and for typed calls it
 * becomes the type's default value. checkApk builds on the typed call and reports false on any
 * failure.
 */
using UnityEngine;

// SDK接口类
public class SDKControl
{
    public static AndroidJavaObject instance_SDKControl;
    static SDKControl()
    {
        try
        {
            instance_SDKControl = new AndroidJavaClass("com.daqu.sdk.control.SDKControl");
        }
        catch (System.Exception)
        {
            instance_SDKControl = null;
        }
    }

    public static void CallStatic(string method, params object[] arg)
    {
        try
        {
            instance_SDKControl.CallStatic(method, arg);
        }
        catch (System.Exception)
        {
            Debugger.Log("CallStatic:" + method + ", error");
        }
    }
    public static T CallStatic<T>(string method, params object[] arg)
    {
        try
        {
            return instance_SDKControl.CallStatic<T>(method, arg);
        }
        catch (System.Exception)
        {
            Debugger.Log("CallStatic:" + method + ", error");
            return default(T);
        }
    }
    // 检查本次运行，客户端包是否有被篡改过
    public static bool checkApk()
    {
        bool result = false;
        try
        {
            // A nonzero integer from the Java side means true. A failed call yields default 0,
            // which means false.
            result = SDKControl.CallStatic<int>("checkApkMd5", "APK_CHECK_KEY") != 0;
        }
        catch (System.Exception)
        {
            result = false;
        }
        return result;
    }
}
