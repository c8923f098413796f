/*
 * Shows how to send a packet: look up the request class for an opcode, create it by reflection,
 * adjust its fields, attach a callback, and hand the packet to the NetPlugin singleton.
 */
using UnityEngine;
using NetData;


public class TestScripts : MonoBehaviour {


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame

    void Update()
    { }
    void mLogin()
    {
        WaitPacket waitPacket = new WaitPacket();
        waitPacket.opt = OptCode.login;
        waitPacket.iData = iDataExtensible.CreateByClassName(OptData.OptC_S[OptCode.login]); //对象赋值
        //登录数据
        (waitPacket.iData as NetData.LoginC_S).uname = "test2";
        (waitPacket.iData as NetData.LoginC_S).did = "test2";

        waitPacket.cb = (result, iData) =>
        {
            // Stores the returned uid in UserData so request objects built afterwards send it.
            NetData.UserData.uid =(iData as NetData.LoginS_C).uid;
            Debug.Log("登录。。。" + result + "：" + iData);        //屏幕上打印信息
        };
        NetPlugin.Instance.SendPacket(waitPacket);      //单例对象执行送包
    }

    void Ranking()
    {
        WaitPacket waitPacket = new WaitPacket();
        waitPacket.opt = OptCode.gsi;
        waitPacket.iData = iDataExtensible.CreateByClassName(OptData.OptC_S[OptCode.gsi]); //对象赋值


        waitPacket.cb = (result, iData) =>
        {
        };
        NetPlugin.Instance.SendPacket(waitPacket);      //单例对象执行送包
    }

    void aaa()
    {
        Debug.Log("点击。。。。");
    }
}
