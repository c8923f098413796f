/*
 * Static wrappers around Unity's Debug.Log, LogWarning and LogError that forward the message, and
 * the optional context object, only while the shared isDebuger flag is true, so clearing the flag
 * silences every call routed through this class without touching the call sites.
 */
using UnityEngine;

public class Debugger
{
  /// <summary>
  /// Debug Log on or off
  /// if isDebuger = false, then not
  /// </summary>
  public static bool isDebuger = true;

  public static void LogError(object message)
  {
    if (isDebuger)
    {
      Debug.LogError(message);
    }
  }

	public static void LogError(object message, Object context)
	{
		if (isDebuger)
		{
			Debug.LogError(message, context);
		}
	}

	public static void LogWarning(object message)
  {
    if (isDebuger)
    {
      Debug.LogWarning(message);
    }
  }

  public static void LogWarning(object message, Object context)
  {
    if (isDebuger)
    {
      Debug.LogWarning(message, context);
    }
  }
  
  public static void Log(object message)
  {
    if (isDebuger)
    {
      Debug.Log(message);
    }
  }

  public static void Log(object message, Object context)
  {
    if (isDebuger)
    {
      Debug.Log(message, context);
    }
  }
}
