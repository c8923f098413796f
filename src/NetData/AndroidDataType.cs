/*
 * Defines the JSON messages exchanged with the game server, plus a WaitPacket that carries one
 * request and later its reply. A caller looks up a request class name in OptData.OptC_S and builds
 * the object by reflection through iDataExtensible.CreateByClassName. It then stores that object
 * in a WaitPacket together with the opcode and a callback. Request classes copy their identity
 * fields from the static UserData when constructed. When reply text arrives, DeserializePacket
 * decrypts it, picks the reply class from the opcode, and replaces the request object in iData.
 * Public field and property names are the JSON keys LitJson reads and writes, so renaming one
 * changes the wire format.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace NetData
{
    /// <summary>
    /// 等待包
    /// </summary>
    public class WaitPacket
    {
        /// <summary>
        /// 是否回应
        /// </summary>
        public bool Responded;
        /// <summary>
        /// 类型
        /// </summary>
        public OptCode opt;
        /// <summary>
        /// 数据，返回时，数据将为null
        /// </summary>
        public iDataExtensible iData;
        /// <summary>
        /// 完成后的回调
        /// </summary>
        public Action<DownloadResult, iDataExtensible> cb;

        public WaitPacket()
        {
            Reset();
        }

        /// <summary>
        /// 重置，对象池可用
        /// </summary>
        public void Reset()
        {
            // Clearing cb and iData lets a pooled packet be reused without firing an old callback
            // or resending old data. opt falls back to login, so a packet whose opt is never set
            // is sent and parsed as a login.
            Responded = false;
            opt = OptCode.login;
            iData = null;
            cb = null;
        }
        /// <summary>
        /// opt must be set before this runs, because it alone selects the reply type.
        /// </summary>
        public void DeserializePacket(string str)
        {
            // An empty reply returns early and leaves iData holding the request object, so the
            // callback then sees the request rather than a reply. Only string.Empty is caught
            // here; null goes on to DecryptDES.
            if (str == string.Empty)
            {
                return;
            }
            //处理字符
            str = DES.DecryptDES(str);



            // DecryptDES returns its input on failure, so a reply sent as plain JSON still reaches
            // the parser. Each opcode maps to one reply class; for example opt = gsi parses into
            // QueryRankListS_C. An opcode without a case falls to default and leaves iData as the
            // request.
            switch (opt)
            {
                case OptCode.login:
                    // LoginS_C
                    iData = iDataExtensible.getDataObject<LoginS_C>(str);
                    break;
                case OptCode.hb:      //服务器主动推送消息
                    iData = iDataExtensible.getDataObject<HeratBeatDataS_C>(str);
                    break;
                case OptCode.cn:
                    iData = iDataExtensible.getDataObject<ChangeNameS_C>(str);
                    break;
                case OptCode.ga:
                    iData = iDataExtensible.getDataObject<NoticeS_C>(str);
                    break;
                case OptCode.uus:
                case OptCode.ucui:
                case OptCode.uaui:
                case OptCode.ucs:
                case OptCode.uas:
                case OptCode.ra:
                    iData = iDataExtensible.getDataObject<UploadInfoS_C>(str);
                    break;
                case OptCode.gsi:
                    iData = iDataExtensible.getDataObject<QueryRankListS_C>(str);
                    break;
                case OptCode.gci:
                    iData = iDataExtensible.getDataObject<QueryCollectRankListS_C>(str);
                    break;
                case OptCode.gai:
                    iData = iDataExtensible.getDataObject<QueryAreaRankListS_C>(str);
                    break;
                case OptCode.gsd:
                    iData = iDataExtensible.getDataObject<QuerySignInS_C>(str);
                    break;
                case OptCode.gs:
                    iData = iDataExtensible.getDataObject<SignInS_C>(str);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 安卓通讯数据
    /// 这里为协议号与发送数据的对应关系
    /// </summary>
    public class OptData
    {
        /// <summary>
        /// These names go to Type.GetType, so they must match the class names below exactly. A typo
        /// or rename fails only at run time, inside CreateByClassName. The five query opcodes share
        /// QueryC_S; on the wire they differ only by the opcode NetPlugin appends to the URL.
        /// </summary>
        public static Dictionary<OptCode, string> OptC_S = new Dictionary<OptCode, string>
        {
            {OptCode.login,"NetData.LoginC_S"},
            {OptCode.hb,"NetData.HeartBeatDataC_S"},
            {OptCode.cn,"NetData.ChangeNameC_S"},
            {OptCode.ga,"NetData.NoticeC_S"},
            {OptCode.uus,"NetData.UploadRankListScoreC_S"},
            {OptCode.ucui,"NetData.UploadCollectAwardC_S"},
            {OptCode.uaui,"NetData.UploadAreaAwardC_S"},
            {OptCode.ucs,"NetData.UploadCollectScoreC_S"},
            {OptCode.uas,"NetData.UploadAreaScoreC_S"},
            {OptCode.ra,"NetData.UploadPropAward"},
            {OptCode.gsi,"NetData.QueryC_S"},
            {OptCode.gci,"NetData.QueryC_S"},
            {OptCode.gai,"NetData.QueryC_S"},
            {OptCode.gsd,"NetData.QueryC_S"},
            {OptCode.gs,"NetData.QueryC_S"},
        };
    }

    /// <summary>
    /// 用户数据
    /// </summary>
    public class UserData
    {
        /// <summary>
        /// Shared mutable identity, read by the field initialisers and constructors of the request
        /// classes. A change here reaches only request objects created afterwards. For example,
        /// setting uid after login affects later QueryC_S objects but not ones already built.
        /// </summary>
        public static string name = "demo";
        public static int score = 123456;
        public static int rank = 5;
        /// <summary>
        /// Evaluated by the static initialiser, so the value returned then is kept for the rest of
        /// the process.
        /// </summary>
        public static string did = AndroidUtil.CallStatic<string>("getDeviceID");		// 设备号
        public static string uname = "demo";
        public static string channel = "demo";
        public static string gameid = "3";
        public static string uid = "UID:1000019";
    }

    /// <summary>
    /// 所有通信公用数据类的接口
    /// </summary>
    public class iDataExtensible
    {

        /// <summary>
        /// LitJson serialises the runtime type's public fields and properties, so a subclass's
        /// members become the keys sent. For example, LoginC_S yields did, uname, channel and
        /// gameid.
        /// </summary>
        public override string ToString()
        {
            // 这通过反射，和oop的特性，可以实现自动包装序列化调用，而且由于此方法可以留给子类调用，我也可以方便的重写。
            return JsonMapper.ToJson(this);
        }

        /// <summary>
        /// Keys in str are matched to T's member names; members with no matching key keep their
        /// defaults, null or 0.
        /// </summary>
        public static T getDataObject<T>(string str)
        {
            return JsonMapper.ToObject<T>(str);
        }

        /// <summary>
        /// 根据类名查找类
        /// </summary>
        /// <param name="className">完整类名</param>
        /// <returns>类的对象</returns>
        public static iDataExtensible CreateByClassName(string className)
        {
            // Given a namespace-qualified name without an assembly name, GetType searches only the
            // calling assembly and the core library. An unknown name gives null, and
            // CreateInstance then throws.
            Type classType = Type.GetType(className);           //由包名+类名=完整类名
            // The class needs a public parameterless constructor, and the cast throws if it does
            // not derive from iDataExtensible.
            iDataExtensible Obj = (iDataExtensible)Activator.CreateInstance(classType);   //由包名+类名=完整类名，反射构建对象
            return Obj;
        }
        

    }

    /// <summary>
    /// Element type of the actions array in a heartbeat reply.
    /// </summary>
    public class ActionData : iDataExtensible //动态业务类
    {

        public int type { get; set; }
        public string actionid { get; set; }

    }
    /// <summary>
    /// 积分数据
    /// </summary>
    public class ScoreData : iDataExtensible
    {
        public int rank;
        public string name;
        public int score;
    }


    /// <summary>
    /// 移动和联通的奖励
    /// </summary>
    public class AwardData : iDataExtensible
    {
        public int UpRank;
        public string RealAwardName;
        public int Jewel;
        public int Coin;
        public string Item;
        public int ItemCount;
    }

    /// <summary>
    /// 通用活动参数
    /// </summary>
    public class GameInfoData : iDataExtensible
    {
        public string tile;
        public string endTime;
        public string awardTime;
        public int status;
        public string actionInfo;
        public string awardData;
        public AwardData[] award;
        public string realAwardCount;
        public string rankAllAwardCount;
    }


    /// <summary>
    /// 登录
    /// </summary>
    public class LoginC_S : iDataExtensible //登录
    {
        /// <summary>
        /// Copies identity from UserData at construction, so a caller may override uname or did for
        /// this one request without touching the shared values.
        /// </summary>
        public LoginC_S()
        {
            uname = UserData.uname;
            did = UserData.did;
            channel = UserData.channel;
            gameid = UserData.gameid;
        }

        public string did { get; set; }
        public string uname { get; set; }
        public string channel { get; set; }
        public string gameid { get; set; }
    }

    public class LoginS_C : iDataExtensible
    {

        public int status;
        public string err;
        public string uid;
    }

    /// <summary>
    /// 心跳
    /// </summary>
    public class HeartBeatDataC_S : iDataExtensible //发送心跳
    {
        /// <summary>
        /// Initialisers copy UserData when the object is built, so a heartbeat built before login
        /// carries whatever uid was in place at that moment.
        /// </summary>
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
    }

    public class HeratBeatDataS_C : iDataExtensible //发送心跳返回
    {
        public HeratBeatDataS_C()
        {

        }

        public int status { get; set; }
        public string err { get; set; }
        public string tips { get; set; }
        public ActionData[] actions { get; set; }
        public int hearBeatTime { get; set; }
    }

    /// <summary>
    /// 公告
    /// </summary>
    public class NoticeC_S : iDataExtensible    //获得公告
    {
        /// <summary>
        /// Stays 0 unless the caller sets it before sending.
        /// </summary>
        public int version;
        public string channel = UserData.channel;
        public string gameid = UserData.gameid;
    }

    public class NoticeS_C : iDataExtensible    //获得公告返回
    {

        public int status;
        public string err;
        public string title;
        public string info;
        public int disableone;
        public int version;
    }

    /// <summary>
    /// 名字
    /// </summary>
    public class ChangeNameC_S : iDataExtensible
    {

        public string uid = UserData.uid;
        public string uname = UserData.uname;
        public string gameid = UserData.gameid;
    }

    public class ChangeNameS_C : iDataExtensible
    {
        public int status;
        public string err;
        public string tips;
    }

    /// <summary>
    /// 通用排行榜
    /// </summary>
    public class UploadRankListScoreC_S : iDataExtensible
    {
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
        public int score = UserData.score;
    }


    /// <summary>
    /// 普通奖励接口
    /// </summary>
    public class UploadCollectAwardC_S : iDataExtensible
    {
        public string collectid;
        public string name;
        public string phone;
        public string qq;
        public string weixin;
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
    }

    /// <summary>
    /// 移动奖励
    /// </summary>
    public class UploadAreaAwardC_S : iDataExtensible
    {
        public string areaid;
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
        public string name = UserData.name;
        public string phone { get; set; }
        public string qq { get; set; }
        public string weixin { get; set; }
    }


    /// <summary>
    /// 上传收集进度
    /// </summary>
    public class UploadCollectScoreC_S : iDataExtensible
    {
        /// <summary>
        /// Member names are the JSON keys, so this field goes out under the exact spelling
        /// collectsroce. Renaming it changes the key the server receives.
        /// </summary>
        public int collectsroce;
        public string collectid;
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
    }



    /// <summary>
    /// 上传区域进度
    /// </summary>
    public class UploadAreaScoreC_S : iDataExtensible
    {
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
        /// <summary>
        /// Sends 50 for area "1" unless the caller overwrites these fields before sending.
        /// </summary>
        public int areasroce = 50;
        public string areaid = "1";
    }

    public class UploadPropAward : iDataExtensible
    {
        public int actionid;
        public string type;
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
    }


    /// <summary>
    /// Reply shape shared by all six upload opcodes in the DeserializePacket switch.
    /// </summary>
    public class UploadInfoS_C : iDataExtensible    //上传信息返回的通用信息
    {

        public int status;
        public string err;
        public string tips;
    }


    /// <summary>
    /// 查询
    /// </summary>
    public class QueryC_S : iDataExtensible
    {
        public string uid = UserData.uid;
        public string gameid = UserData.gameid;
    }


    public class QueryRankListS_C : iDataExtensible
    {
        public int status { get; set; }
        public string err { get; set; }
        public ScoreData[] first30 { get; set; }
        public ScoreData[] after26 { get; set; }
    };

    /// <summary>
    /// 集卡排行榜
    /// </summary>
    public class QueryCollectRankListS_C : iDataExtensible
    {
        public int status;
        public string err;
        /// <summary>
        /// GameInfoData nests an AwardData array, which LitJson fills from a JSON array of objects.
        /// </summary>
        public GameInfoData collectData;
        public ScoreData[] first30;
        public ScoreData[] first26;
        public int usercount;
    }

    /// <summary>
    /// 区域排行榜
    /// </summary>
    public class QueryAreaRankListS_C : iDataExtensible
    {
        public int status;
        public string err;
        public GameInfoData collectData;
        public ScoreData user;
        public ScoreData[] first10;
        public ScoreData[] after5;
        public ScoreData[] befor4;
        public int usrcount;
    }



    public class QuerySignInS_C : iDataExtensible
    {
        public int status;
        public string err;

        public string sign;
        public int signnum;
    }


    public class SignInS_C : iDataExtensible
    {
        public int status;
        public string err;
        public string tip;
    }
       
}
