/*
 * Lazily created singleton that echoes messages to the Unity console by severity and can append
 * them, tagged and timestamped, to a text file in a Log folder. Instance runs Init, which stores
 * that folder path in a static field that Log later creates on demand. pathForDocumentsFile picks
 * a base folder per platform. On iPhone it trims the last five characters and the final segment of
 * dataPath, then adds Documents. On Android it uses the parent of persistentDataPath, and
 * elsewhere the parent of dataPath.
 */
using System;
using System.IO;
using UnityEngine;

public class LogManager
{
  public enum eLogType
	{
		NORMAL = 0,
		WARNING = 1,
		ERROR = 2
	}

	private static LogManager instance = null;
  public static LogManager Instance
  {
    get
    {
      if (instance == null)
      {
				instance = new LogManager();
				instance.Init();
      }

      return instance;
    }
  }

	private static string directory = string.Empty;

	public void Init()
	{
		directory = pathForDocumentsFile("Log");
	}

	public string pathForDocumentsFile(string filename)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.IPhonePlayer:
			{
				string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(Path.Combine(path, "Documents"), filename);
			}
			case RuntimePlatform.Android:
			{
				string path = Application.persistentDataPath;
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(path, filename);
			}
			default:
			{
				string path = Application.dataPath;
				path = path.Substring(0, path.LastIndexOf('/'));
				return Path.Combine(path, filename);
			}
		}
	}

	public void Log(eLogType eType, string logMsg, string fileNamePath = "Log.txt", bool bWrite = true)
	{
		switch (eType)
		{
			case eLogType.NORMAL:
				Debug.Log(logMsg);
				logMsg = "[NORMAL] " + logMsg;
				break;
			case eLogType.WARNING:
				Debug.LogWarning(logMsg);
				logMsg = "[WARNING] " + logMsg;
				break;
			case eLogType.ERROR:
				Debug.LogError(logMsg);
				logMsg = "[ERROR] " + logMsg;
				break;
			default:
				Debug.LogError("There is no LogType~!!");
				return;
		}

		if (!bWrite)
			return;

		if (!Directory.Exists(directory))
		{
			Directory.CreateDirectory(directory);
		}

		// An empty name falls back to Log.txt, and every file name is resolved under the Log
		// folder.
		if (fileNamePath == string.Empty)
			fileNamePath = "Log.txt";

		fileNamePath = pathForDocumentsFile("Log/" + fileNamePath);

		FileStream fileStream = null;

		fileStream = new FileStream(fileNamePath, FileMode.Append);

		// Once a file passes 2048000 bytes, it is reopened with Create so the next line starts an
		// empty file.
		if (fileStream.Length > 2048000) //파일 크기가 2M를 넘으면, 파일을 리셋한다.
		{
			fileStream.Close();
			fileStream = new FileStream(fileNamePath, FileMode.Create, FileAccess.Write);
		}

		StreamWriter sw = new StreamWriter(fileStream);
		// The hh format gives a 12-hour clock with no AM or PM marker, so 14:05:09 is written as
		// 02:05:09.
		string logTime = string.Format("{0}  {1}", DateTime.Now.ToString("[yyyyMMdd hh:mm:ss]"), logMsg);
		sw.WriteLine(logTime);
		sw.Close();
		fileStream.Close();

	}

	void OnDestroy()
  {
    instance = null;
  }
}
