/*
 * Builds the gift-bag, revive and skill purchase tables and the payment flags from popup and
 * config entities fetched through SDKControl, and writes the tables into DataManager's shared
 * DataTable. The Instance getter creates the object and runs Init. Init calls InitGiftNode,
 * InitGiftConfig, mRevive and mySkill in turn, then reads the pay-mode flags and the card values.
 * Each source is a delimited string: '-' separates entries or fields, ',' separates sub-values,
 * and every number is read with int.Parse. The item lookups in InitGiftConfig need DataManager's
 * ItemInfos to be loaded before Instance is first read.
 */
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.DataTable;

namespace GlobalData
{
	public class GiftConfig
	{
		#region 变量

		private static GiftConfig s_Instance;

		/// <summary>
		/// The values also serve as popup entity ids: InitGiftNode fetches data for each value
		/// strictly between NodeBegin and NodeEnd, so 31 through 41, and never fetches the two
		/// bounds themselves.
		/// </summary>
		public enum GiftNode
		{
			NodeBegin=30,//入口
			EnterGame=31,//开机
			Intensify=32,//角色成长
			EnterLevel=33,//进入关卡
			StartFight=34,//开始战斗
			PassLevel=35,//通过关卡
			Rebirth=36,//复活
			PassLevelAfterTime=37,//通过关卡后一个
			GameFail=38,//游戏失败
			PassLevelReturnWarehouse=39,//通关返回合成仓库
			ExitGame=40,//退出游戏
			LackDiamond=41,//钻石不足
			NodeEnd=42//出口

		};
		#endregion
		
		#region 支付参数
			
		/// <summary>
		/// Inclusive first and last popup ids of the gift-bag range, copied by InitGiftConfig from
		/// the two fields of entity 101.
		/// </summary>
		public int m_onfigStart;
		public  int m_configEnd;
		/// <summary>
		/// For each node, the distinct ints listed in that node's popup data, kept in the order
		/// they first appear.
		/// </summary>
		public Dictionary<GiftNode, List<int>> giftNodeConfig;
		
		public List<ST_GiftBag> giftConfig;
		
		/// <summary>
		/// Init sets this from getButtonType and sets quickPay from getQuickPay; each becomes true
		/// only when the call returns exactly 1, and any other value gives false.
		/// </summary>
		public bool affirm ;	//是否弹出确认支付界面状态
		
		public bool quickPay ;		//是否直接支付状态 true快速支付
		
		/// <summary>
		/// Init replaces these defaults: CardPrice and CardPayCode come from fields 0 and 1 of
		/// entity 70, and EveryDayNumberPrice and EveryDayNumberPayCode come from fields 0 and 1 of
		/// entity 71.
		/// </summary>
		public string CardPayCode = "13";
		
		public string CardPrice = "2000";
		
		/// <summary>
		/// Set by Init from entity 74: any nonzero integer gives true, while 0 or a failed fetch
		/// gives false.
		/// </summary>
		public bool HaveCard=false;
		
		public string EveryDayNumberPayCode = "1";
		public string EveryDayNumberPrice = "200";
		
		#endregion
		
		#region 初始化
		/// <summary>
		/// Creates the single instance on first read, and Init runs only then; every later read
		/// returns that same object without fetching again.
		/// </summary>
		public static GiftConfig Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new GiftConfig();
					s_Instance.Init();
				}
				return s_Instance;
			}
		}

		private void Init()
		{
			//描述月卡是否有效，False无效
			int validFlag = 0;
			
			//根据节点信息获得配置
			InitGiftNode();
			//礼包配置
			InitGiftConfig();
			
			// The revive and skill tables are rebuilt before the pay flags are read, and each of
			// them uses a built-in string if its fetch throws.
			mRevive();
			mySkill();
			
			
			
			
			string validTime = "0";
			{
				quickPay = (SDKControl.CallStatic<AndroidJavaObject>("getConfigEntity").Call<int>("getQuickPay") == 1)
					           ? true : false;
			}
			
			{
				affirm=(SDKControl.CallStatic<AndroidJavaObject>("getConfigEntity").Call<int>("getButtonType") == 1)
					       ? true : false;
			}

			// Each entity string is split on '-', and the assignments below take field 0 as the
			// price and field 1 as the pay code.
			string[] info=SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity", 70).Call<string>("getData").Split('-');
			string[] info1 = SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity", 71).Call<string>("getData").Split('-');
			try{
				// If this fetch throws, validTime stays "0", so HaveCard ends up false.
				validTime = SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity",74).Call<string>("getData");
			}
			catch(System.Exception){
				Debugger.Log("AndroidJavaObject == null");
				validTime="0";
			}
			
			validFlag=int.Parse(validTime);
			
			CardPrice =info[0];
			CardPayCode=info[1];	
			EveryDayNumberPayCode=info1[1];
			EveryDayNumberPrice=info1[0];
			
				if (validFlag == 0) 
				{
					HaveCard = false;

				} else 
				{
					HaveCard=true;
				
				}
		}
		//获取各节点的礼包配置
		private void InitGiftNode()
		{
			// An existing dictionary and its lists are kept, so a second call only appends ids
			// that are not already present.
			if (null == giftNodeConfig)
			{
				giftNodeConfig = new Dictionary<GiftNode, List<int>>();
			}

			// Runs i from 31 up to 41, and each i is both the dictionary key and the popup entity
			// id.
			for (int i = (int)(GiftNode.NodeBegin) + 1; i < (int)(GiftNode.NodeEnd); i++)
			{
				if (!giftNodeConfig.ContainsKey((GiftNode)i))
				{
					giftNodeConfig[(GiftNode)i] = new List<int>();
				}

				
				Debug.Log("SDKControl");
				
				string s = SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity", i).Call<string>("getData");
				
				string[] strs = s.Split('-');


				foreach (string t in strs)
				{
					// Duplicates are dropped, so data "3-5-3" leaves the list as [3, 5].
					if (!giftNodeConfig[(GiftNode)i].Contains(int.Parse(t)))
					{
						giftNodeConfig[(GiftNode)i].Add(int.Parse(t));
					}
				}
			}
			
		}

		private void InitGiftConfig()
		{
			List<string> info = new List<string>();
			List<string> mister1=new List<string>();
			List<int> mister2=new List<int>();
			List<string> strTemmp = new List<string>();
			List<int> intTemp = new List<int>();
			List<string> mnumber = new List<string>();
			List<string> mreturn = new List<string>();
			List<string> hp = new List<string>();
			List<string> ryytotal =new List<string>();
			DataTable dt = DataManager.Instance.dataTable;

			if (null == this.giftConfig)
			{
				giftConfig = new List<ST_GiftBag>();
			}

			#region 获取取法索引

			// Entity 101 holds "start-end", the inclusive range of popup ids that each describe
			// one gift bag; for example, "5-7" builds three bags from entities 5, 6 and 7.
			string str=SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity",101).Call<string>("getData");

			string[] strT=str.Split('-');
			
			int mrecharge=int.Parse(strT[0]);
			
			
			int mend=int.Parse(strT[1]);
			m_onfigStart = mrecharge;
			m_configEnd = mend;

			#endregion
			
			// The shared list is emptied first, so the loop replaces any earlier bags instead of
			// appending to them.
			dt.st_giftBag.Clear();

			for (int i = mrecharge; i <= mend; i++) {
				
				//从实例字符串中获取价格，角色，武器，钻石，材料，复活次数，技能次数，Max次数，护盾次数，射线次数
				//tempString: 1-3000-6-0-10000-0,0-0,0-0-2-0-0-0-7-1001
				//info: 1 3000 6 0 10000 0,0 0,0 0 2 0 0 0 7 1001
				info.Clear();
				mister1.Clear();
				strTemmp.Clear();
				mister2.Clear();
				intTemp.Clear();
				string tempString = string.Empty;
				try{
					tempString = SDKControl.CallStatic<AndroidJavaObject>("getPopupEntity",i).Call<string>("getData");
				}
				catch(System.Exception){
					Debugger.Log("AndroidJavaObject == null");
					// This fixed record is used when the fetch throws. Traced through the code
					// below, it gives Index 1, price 3000, Character 6, Jewel 10000, materials
					// [0,0] with counts [0,0], skill 2, PayCode 7 and title item 1001.
					tempString = "1-3000-6-0-10000-0,0-0,0-0-2-0-0-0-7-1001";
				}
				// Spaces are stripped so that a field such as "0, 0" still parses. The split must
				// yield at least 14 fields, which are read by position from 0 to 13.
				tempString = tempString.Replace(" ", "");
				string[] mstr = tempString.Split('-');
				
				foreach (string s1 in mstr)
				{
					info.Add(s1);
				}


				// Name collects the character and weapon names, and TitleName collects the jewel,
				// material and count-item names. IconName and Description2 collect every item
				// found, in fetch order, so their indexes line up with neither Name nor TitleName
				// alone.
				ST_GiftBag temp = new ST_GiftBag();
				temp.TitleName = new List<string>();
				temp.Name = new List<string>();
				temp.IconName = new List<string>();
				temp.Description2 = new List<string>();
				
				
				//礼包编号
				temp.Index = int.Parse(info[0]);
				
				//价格
				temp.price = int.Parse(info[1]);
				
				//角色
				
				temp.Character = int.Parse(info[2]);
				if(temp.Character != 0)
				{
					// An item id is a category base plus the field value: character 6 looks up
					// item 106, weapon part n looks up 200 + n and material n looks up 400 + n.
					// Jewel, revive, skill, max, shield and ray use the fixed ids 300, 500, 600,
					// 700, 800 and 900.
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 100 + temp.Character;});
					temp.Name.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				//武器
				temp.WeaponParts = int.Parse(info[3]);
				if(temp.WeaponParts != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 200 + temp.WeaponParts;});
					temp.Name.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//不包含角色和武器时，添加一项空名称
				if(temp.Name.Count == 0)
				{
					temp.Name.Add(string.Empty);
				}
				
				//钻石
				temp.Jewel = int.Parse(info[4]);
				if(temp.Jewel != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 300;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//材料
				mister1.AddRange(info[5].Split(','));
				// Zero entries stay in MaterialIndex, so it remains aligned by position with
				// MaterialCount from field 6, but they add no names, icons or descriptions.
				for (int j=0; j<mister1.Count; j++)
				{
					int index = int.Parse(mister1[j]);
					mister2.Add(index);
					if(index != 0)
					{
						
						GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 400 + index;});
						temp.TitleName.Add(tempItem.Name);
						temp.IconName.Add(tempItem.IconName);
						temp.Description2.Add(tempItem.Description);
					}
				}
				temp.MaterialIndex = new List<int>(mister2);
				strTemmp.AddRange(info[6].Split(','));
				for (int j=0; j<strTemmp.Count; j++)
				{
					intTemp.Add (int.Parse(strTemmp[j]));
				}
				temp.MaterialCount = new List<int>(intTemp);
				
				//复活次数
				temp.revive = int.Parse(info[7]);
				if(temp.revive != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 500;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//技能次数
				temp.skill = int.Parse(info[8]);
				if(temp.skill != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 600;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//max次数
				temp.max = int.Parse(info[9]);
				if(temp.max != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 700;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//护盾次数
				temp.Shield = int.Parse(info[10]);
				if(temp.Shield != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 800;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//射线次数
				temp.Ray = int.Parse(info[11]);
				if(temp.Ray != 0)
				{
					GiftItemInfo tempItem = dt.ItemInfos.Find(item => {return item.Index == 900;});
					temp.TitleName.Add(tempItem.Name);
					temp.IconName.Add(tempItem.IconName);
					temp.Description2.Add(tempItem.Description);
				}
				
				//获取价格
				temp.MoneyName = "0.1yuan";
				
				//获取支付代码
				temp.PayCode = int.Parse(info[12]);
				
				// Field 13 names the item whose Title is appended to Name; when no item matches, a
				// fixed fallback string is appended instead. Name therefore ends with the title,
				// after the character and weapon names or the empty placeholder.
				GiftItemInfo tempItemInfo = DataManager.Instance.dataTable.ItemInfos.Find(item => { return item.Index == int.Parse(info[13]); });
				
				if (tempItemInfo != null)
				{
					temp.Name.Add(tempItemInfo.Title);
				}
				else
				{
					temp.Name.Add("tejifeijilibao");
				}
				
				dt.st_giftBag.Add(temp);
				
			}
		}

		#endregion
		/// <summary>
		/// Rebuilds dt.st_revive from entity 72, whose data is a '-'-separated list of
		/// "payCode,price,number" groups. The fallback string yields five entries, and its first
		/// group "8,4,4000" gives PayCode 8, price 4 and Number 4000.
		/// </summary>
		void mRevive()
		{
			DataTable dt = DataManager.Instance.dataTable;
			List<string> price = new List<string>();
			List<string> ryy = new List<string>();
			List<string> hpp = new List<string>();
			List<string> pri = new List<string>();
			ryy.Clear();  
			hpp.Clear();
			pri.Clear();
			

			dt.st_revive.Clear();
			string s=string.Empty;
			try{
			 s = SDKControl.CallStatic<AndroidJavaObject>(
				"getPopupEntity",72)
					.Call<string>("getData");
			}
			catch(System.Exception){
				Debugger.Log("AndroidJavaObject == null");
				s="8,4,4000-1,2,2-2,6,8-3,10,15-4,15,20";
			}
			s=s.Replace(" ", "");
			string[] hp = s.Split('-');
			foreach (string ssr in hp)
			{
				price.Add(ssr);
			}
			
			for (int ksl=0; ksl<price.Count; ksl++)
			{
					// A new struct is filled for every group, and ryy is cleared first so that
					// indexes 0 to 2 always refer to the current group.
					ST_Revive temp=new ST_Revive();          
					ryy.Clear();      
					ryy.AddRange(price[ksl].Split(',')); 
					temp.PayCode = int.Parse(ryy[0]);     
					temp.price=int.Parse(ryy[1]);     
					temp.Number=int.Parse(ryy[2]);            
					dt.st_revive.Add(temp);                   
			}
			
		}
		
		/// <summary>
		/// Parses the same way as mRevive, but reads entity 73 into dt.myst_skill and uses an
		/// identical fallback string.
		/// </summary>
		void mySkill()
		{
			DataTable dt = DataManager.Instance.dataTable;
			List<string> price = new List<string>();
			List<string> ryy = new List<string>();
			List<string> hpp = new List<string>();
			List<string> pri = new List<string>();
			ryy.Clear();  
			hpp.Clear();
			pri.Clear();
			
			
			dt.myst_skill.Clear();
			string s=string.Empty;
			try{
				s = SDKControl.CallStatic<AndroidJavaObject>(
					"getPopupEntity",73)
					.Call<string>("getData");
			}
			catch(System.Exception){
				Debugger.Log("AndroidJavaObject == null");
				s="8,4,4000-1,2,2-2,6,8-3,10,15-4,15,20";
			}
			s=s.Replace(" ", "");
			string[] hp = s.Split('-');
			foreach (string ssr in hp)
			{
				price.Add(ssr);
			}
			
			for (int ksl=0; ksl<price.Count; ksl++)
			{
				myST_Skill temp=new myST_Skill();          
				ryy.Clear();      
				ryy.AddRange(price[ksl].Split(',')); 
				temp.PayCode = int.Parse(ryy[0]);     
				temp.price=int.Parse(ryy[1]);     
				temp.Number=int.Parse(ryy[2]);            
				dt.myst_skill.Add(temp);                   
			}
			
		}
	}
}
