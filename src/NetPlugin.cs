/*
 * Sends WaitPacket requests to the game server over HTTP from a persistent Unity object and
 * reports the outcome through the packet's callback. Instance lazily creates that object.
 * SendPacket starts a coroutine that posts the DES-encrypted JSON body and polls each frame,
 * racing a separate timer coroutine. The callback receives TimeOut, Success or Error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NetData;

using LitJson;
using UnityEngine;

#region 网络消息接口
public class NetPlugin : MonoBehaviour
{
    /// <summary>
    /// 测试平台
    /// </summary>
    static string url { get { return Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://test.example/"; } }  		
    /// <summary>
    /// 通用gameid
    /// </summary>
    const string gameid = "3";
    #region 单例初始化
    static NetPlugin sInstance;

    public static NetPlugin Instance
    {
        get
        {
            // Lazily builds a GameObject kept across scene loads. OnDestroy clears sInstance, so a
            // later access builds a fresh one.
            if (sInstance == null)
            {
                var go = new GameObject("NetPlugin");
                DontDestroyOnLoad(go);
                sInstance = go.AddComponent<NetPlugin>();
            }
            return sInstance;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (sInstance == null)
        {
            sInstance = this;   //不是单例模式的话，赋值给单例
        }
    }

    void OnDestroy()
    {
        sInstance = null;
    }
    #endregion

    /// <summary>
    /// 发送包外部调用接口
    /// </summary>
    /// <param name="waitPacket">包类型</param>
    /// <param name="outTime">超时时间</param>
    public void SendPacket(WaitPacket waitPacket, float outTime = 3f)
    {
        StartCoroutine(SendPacket_Coroutine(waitPacket, outTime));       //开启协成
    }

    /// <summary>
    /// 发送数据包
    /// </summary>
    /// <param name="waitPacket">数据包，以opt区分，所支持的opt详见OptCode</param>
    /// <param name="outTime">超时时间</param>
    private IEnumerator SendPacket_Coroutine(WaitPacket waitPacket, float outTime = 3f)
    {
        // iData must be set before sending; a null here throws before any request is made.
        Debug.Log("json=" + waitPacket.iData.ToString());
        // 超时包
        bool hasTimeOunt = false;
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the timeout never fires.
        StartCoroutine(ScheduleAction(outTime, () => { hasTimeOunt = true; }));

        // The URL path is the opcode's enum name, such as login. The whole "json=..." text is
        // encrypted, so the body is Base64 text. The using block disposes the request when the
        // coroutine ends, including after a timeout.
        using (WWW www = new WWW(url + waitPacket.opt, System.Text.Encoding.UTF8.GetBytes(DES.EncryptDES("json=" + waitPacket.iData.ToString()))))
        {
            Debug.Log(www.url);
            while (!www.isDone && !hasTimeOunt)
            {
                yield return null;
            }
            if (hasTimeOunt)
            {
                if (waitPacket.cb != null)
                {
                    // On timeout, and likewise on error, the callback receives the request object
                    // still held in iData, not a reply.
                    waitPacket.cb(DownloadResult.TimeOut, waitPacket.iData);
                }
            }
            else
            {
                bool noError = string.IsNullOrEmpty(www.error);             //表示没有错误
                if (noError)
                {
                    // The decrypted reply replaces iData before the callback runs.
                    waitPacket.DeserializePacket(www.text);
                    if (waitPacket.cb != null)
                    {
                        waitPacket.cb(DownloadResult.Success, waitPacket.iData);
                    }
                }
                else
                {
                    Debug.Log("error:" + www.error);
                    if (waitPacket.cb != null)
                    {
                        waitPacket.cb(DownloadResult.Error, waitPacket.iData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 定时器，可以实现定时器，加载超时
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator ScheduleAction(float time, Action cb)
    {
        yield return new WaitForSeconds(time);
        cb();
    }

    /// <summary>
    /// 快捷调试
    /// </summary>
    /// <param name="str"></param>
    public static void Debugger(string str)
    {
        Debug.Log(str);
    }
}
#endregion
