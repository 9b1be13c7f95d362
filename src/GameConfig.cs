/*
 * Exposes game settings and service URLs read from two deserialized objects, configxml and
 * hallURL, which ConfigInit loads through ConfigManage.GetConfigInfo and XMlDesSer. Nearly every
 * property reads those fields directly, so they work only after ConfigInit has found the matching
 * file. Other configuration objects are fetched from ConfigManage on first access and cached in
 * static fields. The class also derives the per-platform data directory and a sound index table.
 * HallURL, GameConfigXML, GameSet and LoginPrize are the data shapes involved.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameConfig {

	/// <summary>
	/// ConfigInit reads GameConfigFile and HallUrlFile through ConfigManage.GetConfigInfo.
	/// </summary>
	public const string GameconfigverFile = "game/gameconfigver_w"; // 游戏配置的版本号
	public const string HallUrlFile = "game/hallurl_w"; // 游戏Url配置
	public const string MatchrootFile = "payxml/GameMatch"; // 游戏比赛根配置
	public const string GameConfigFile= "game/gameconfig"; // 游戏配置文件
	public const string GameHallString = "game/hallstring"; // 游戏大厅显示文本文件
	public const string SrcItemConfigFile ="game/srcitem";	//游戏道具文件
	public const string ShopConfigFile ="game/shop";	//游戏商城文件
	public const string TaskConfigFile ="game/task";	//任务文件
	public const string VIPConfigFile ="game/vipinfo";	//vip文件
	public const string GameFAQAndTitleFile ="game/gamefaqandtitle";	
	public const string GameRuleFile ="game/gameRule";	
	public const string GameLoginPrizeFile ="game/gameloginprize";
	public const string DayTaskFile ="payxml/DayTask";	//任务文件
	public const string GameICOString = "payxml/GameIcon";	//游戏icon
	public const string GameSetFile = "gameset"; // 游戏设置改
	public const string color_myNick = "58cf64";
	public const string color_otherNick = "5aaec9";
	
	public const int LoginPort = 4002;//登陆服务端口
	public const float KeepLiveTime = 15f; // 保持活动的时间
	public const int Const_OnLine = 1800;	// vip的在线时间

	public static bool Test_ShowLogin = false;
	
	/// <summary>
	/// When positive, this replaces configxml.GameCurrSP, which also changes GameDataPath.
	/// </summary>
	public static int GameSp_Ex = 0; // 临时版本
	public static int ThirdAcccount;
	/// <summary>
	/// These getters do not check for null; configxml is null until InitGameConfig finds its file.
	/// </summary>
	public static string GameName{
		get {
			return configxml.GameName;
		}
	}
	public static int GameId {
		get {
			return configxml.GameId;
		}
	}
	public static bool showSmallGame {
		get {
			return configxml.showSmallGame;
		}
	}
	/// <summary>
	/// The hallURL getters likewise need ConfigInit to have deserialized the hall URL file.
	/// </summary>
	public static string[] LoginIP {
		get {
			return hallURL.LoginIP;
		}
	}
	public static string[] LoginIPBak {
		get {
			return hallURL.LoginIPBak;
		}
	}
	public static string[] UrlGetNews {
		get {
			return hallURL.UrlGetNews;
		}
	}
	public static string[] URLSP_Head {
		get {
			return hallURL.URLSP_Head;
		}
	}
	public static int VersionId {
		get {
		   		return configxml.VersionId;
	   	}
	}
	/// <summary>
	/// For example, GameSp_Ex 0 with a config value of 12 gives 12; GameSp_Ex 7 gives 7 whatever
	/// the config holds.
	/// </summary>
	public static int GameCurrSP {
		get {
			if(GameSp_Ex > 0)
				return GameSp_Ex;
			return configxml.GameCurrSP;
		}
	}


	public static string Ad_pic_url {
		get {
			return hallURL.Ad_pic_url;
		}
	}
	/// <summary>
	/// The setter writes into configxml, so a later InitGameConfig that replaces configxml discards
	/// the value.
	/// </summary>
	public static int Cost_PlayGame {	// 不上传分数的场次收费信息
		get {
			return configxml.PlayGameNumPrize;
		}
		set {
			configxml.PlayGameNumPrize = value;
		}
	}
	public static int Matchflag {	// 比赛标示
		get {
			return configxml.Matchflag;
		}
	}
	public static string Active_Url {
		get {
			return hallURL.Active_Url;
		}
	}
	public static string[] URL_GetgameNum {
		get {
			return hallURL.URL_GetgameNum;
		}
	}
	public static string Active_adsUrl {
		get {
			return hallURL.Active_adsUrl;
		}
	}
	public static string SoundResPath {
		get {
			return configxml.Sound_url;
		}
	}
	public static int BskAddFen {
		get {
			return configxml.BskAddFen;
		}
	}
	public static int Lbs_HD {
		get {
			return configxml.Lbs_HD;	
		}
	}
	public static int Lbs_Qps {
		get {
			return configxml.Lbs_Qps;  
		}
	}
	public static int Lbs_Game {
		get {
			return configxml.Lbs_Game;	  
		}
	}
	public static string LbsCaiShenCost {
		get {
			return configxml.LbsCaiShenCost;
		}
	}


	public static string REG_URL {
		get {
			return hallURL.REG_URL;
		}
	}
	public static string REG_CHECK_USERID_URL{
		get {
			return hallURL.REG_CHECK_USERID_URL;
		}
	}
	public static string REG_CHECK_NICK_URL{
		get {
			return hallURL.REG_CHECK_NICK_URL;
		}
	}
	public static string REG_GET_PHONE_URL{
		get {
			return hallURL.REG_GET_PHONE_URL;
		}
	}
	public static string REG_UPDATE_URL{
		get {
			return hallURL.REG_UPDATE_URL;
		}
	}
	public static string[] URL_USERHEAD {
		get {
			return hallURL.URL_USERHEAD;
		}
	}
	public static string LogoResPath {
		get {
			return hallURL.LogoResPath;
		}
	}
	public static string URL_AUTOREGEST_INFO {
		get {
			return hallURL.URL_AUTOREGEST_INFO;
		}
	}
	/// <summary>
	/// Award picks from UrlGetPrizeConvert and UrlGetUserInfo with Random % Length, which divides
	/// by zero on an empty array. An empty UrlGetPrizeInfo leaves askAwardXml with no response to
	/// parse.
	/// </summary>
	public static string[] UrlGetPrizeInfo {
		get {
			return hallURL.UrlGetPrizeInfo;
		}
	}
	public static string[] UrlGetPrizeConvert {
		get {
			return hallURL.UrlGetPrizeConvert;
		}
	}
	public static string[] UrlGetUserInfo {
		get {
			return hallURL.UrlGetUserInfo;
		}
	}
	public static string URL_FindPassword {
		get {
			return hallURL.URL_FindPassword;
		}
	}
	/// <summary>
	/// The editor, the web player and the Windows standalone player get the PC link; every other
	/// platform gets URL_InputMoney.
	/// </summary>
	public static string URL_InputMoney {
		get {
            if (UnityEngine.Application.isEditor || UnityEngine.Application.isWebPlayer || UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer)
                return hallURL.URL_InputMoney_PC;
            return hallURL.URL_InputMoney;
		}
	}
	public static string URL_UpdateVer {
		get {
			return hallURL.URL_UpdateVer;
		}
	}
	public static string URL_GoService {
		get {
			return hallURL.URL_GoService;
		}
	}
	public static string URL_UplpadHead {
		get {
			return hallURL.URL_UplpadHead;
		}
	}
	public static string URL_BuyItem {
		get {
			return hallURL.URL_BuyItem;
		}
	}
	public static string URL_TaskInfo {
		get {
			return hallURL.URL_TaskInfo;
		}
	}
	public static string URL_PrizeInfo {
		get {
			return hallURL.URL_PrizeInfo;
		}
	}
	public static string URL_ItemIco {
		get {
			return hallURL.URL_ItemIco;
		}
	}
	public static string[] URL_PayConfig {
		get {
			return hallURL.URL_PayConfig;
		}
	}
	public static string URL_Friend {
		get {
			return hallURL.URL_Friend;
		}
	}
	public static string URL_Lbs {
		get {
			return hallURL.URL_Lbs;
		}
	}
	public static string URL_Hiddenshop {
		get {
			return hallURL.URL_Hiddenshop;
		}
	}
	public static string URL_Daytask {
		get {
			return hallURL.URL_Daytask;
		}
	}
	public static string URL_GameIco {
		get {
			return hallURL.URL_GameIco;
		}
	}
	public static string URL_GameXml {
		get {
			return hallURL.URL_GameXml;
		}
	}
	public static string[] URL_Rank {
		get {
			return hallURL.URL_Rank;
		}
	}
	public static string URL_GetPos {
		get {
			return hallURL.URL_GetPos;
		}
	}
	public static string URL_DownLoadMap {
		get {
			return hallURL.URL_DownLoadMap;
		}
	}
	public static string URL_MoneyCost {
		get {
			return hallURL.URL_MoneyCost;
		}
	}
	public static string URL_LBS_PHP {
		get {
			return hallURL.URL_LBS_PHP;
		}
	}
	public static string URL_FBHD {
		get {
			return hallURL.URL_FBHD;
		}
	}
	public static string URL_UpLoadYuYin {
		get {
			return hallURL.URL_UpLoadYuYin;
		}
	}
	public static string URL_GameAdPic {
		get {
			return hallURL.URL_GameAdPic;
		}
	}
	public static string[] URL_CheckVer {
		get {
			return hallURL.URL_CheckVer;
		}
	}
	public static string URL_ZhuanPan {
		get {
			return hallURL.URL_ZhuanPan;
		}
	}
	public static string URL_SaiZi {
		get {
			return hallURL.URL_SaiZi;
		}
	}
	public static string URL_Randomnick {
		get {
			return hallURL.URL_Randomnick;
		}
	}
	public static string URL_PC_ScanMa {
		get {
			return hallURL.URL_PC_ScanMa;
		}
	}
	/// <summary>
	/// Starts at 0 and is set only through TalkingDate. GameConfigXML.TalkingDate, which defaults
	/// to 1, is never copied here.
	/// </summary>
	static int TalkingDateFlag = 0;
	public static int TalkingDate {
		get {
			return TalkingDateFlag;
		}
		set {
			TalkingDateFlag = value;
		}
	}

	public static int youshuDate {	// 游数开放权限
		get {
			return youshuDateFlag;
		}
		set {
			youshuDateFlag = value;
		}
	}
	/// <summary>
	/// Starts at 1 and changes only through the youshuDate setter.
	/// </summary>
	static int youshuDateFlag = 1;
	public static string GameChannel = "1";
	

	static SrcItemConfig mSrcItemList;
	/// <summary>
	/// Lazy cache: the first access loads from ConfigManage. If the loader returns null, the next
	/// access tries again, because the null check repeats.
	/// </summary>
	public static SrcItemConfig SrcItemList {
		get {
			if(mSrcItemList == null)
				mSrcItemList = ConfigManage.GetSrcItemConfig();
			return mSrcItemList;
		}
	}
	static ShopConfig mShopList;
	public static ShopConfig ShopList {
		get {
			if(mShopList == null) 
				mShopList = ConfigManage.GetShopConfig();
			return mShopList;
		}
	}

	static TaskConfig mTaskConfig;
	public static TaskConfig TaskConfig {
		get {
			if (mTaskConfig == null) 
				mTaskConfig = ConfigManage.GetTaskConfig();
			return mTaskConfig;
		}
	}
	static VipConfig mVipConfig;
	public static VipConfig VipConfig {
		get {
			if (mVipConfig == null) 
				mVipConfig = ConfigManage.GetVipConfig();
			return mVipConfig;
		}
	}
	static GameSet mGameSetConfig;
	public static GameSet GameSetConfig {
		get {
			// Unlike the other caches, this falls back to a new GameSet with default volumes, so
			// it never returns null.
			if (mGameSetConfig == null) 	mGameSetConfig = ConfigManage.GetGameSetConfig();
			if (mGameSetConfig == null) 	mGameSetConfig = new GameSet();
			return mGameSetConfig;
		}
	}

	static FAQAndTitle mGameFAQAndTitle;
	public static FAQAndTitle GameFAQAndTitleConfig {
		get {
			if (mGameFAQAndTitle == null) {
				mGameFAQAndTitle = ConfigManage.GetGameFAQAndTitleConfig ();
			}
			return mGameFAQAndTitle;
		}
	}
	static GameRuleXml mGameRuleXml;
	public static GameRuleXml GameRuleXmlConfig {
		get {
			if (mGameRuleXml == null) {
				mGameRuleXml = ConfigManage.GetGameRuleConfig ();
			}
			return mGameRuleXml;
		}
	}
	static LoginPrize mLoginPrize;
	public static LoginPrize LoginPrizeConfig {
		get {
			if (mLoginPrize == null) {
				mLoginPrize = ConfigManage.GetLoginPrizeConfig ();
			}
			return mLoginPrize;
		}
	}

	/// <summary>
	/// Every branch ends in "jalrevexdata" + GameCurrSP + "/". For example, GameCurrSP 12 on
	/// Android gives "/mnt/sdcard/jalrevexdata12/". The iPhone branch and the final branch build
	/// the same path.
	/// </summary>
	public static string GameDataPath {
		get {
			if (Application.platform == RuntimePlatform.Android) {
				return "/mnt/sdcard/jalrevexdata"+GameCurrSP+"/";
			} else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "/jalrevexdata" + GameCurrSP + "/";
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
				return UnityEngine.Application.persistentDataPath + "/jalrevexdata" + GameCurrSP + "/";
			} else {
				return UnityEngine.Application.persistentDataPath + "/jalrevexdata" + GameCurrSP + "/";
			}
		}
	}
    /// <summary>
    /// Two rows, filled by InitGameConfig: row 0 from Player_Sound1 and row 1 from Player_Sound2.
    /// The width is the number of entries in Player_Sound1.
    /// </summary>
    public static int[,] PlayerSoundIndex;
	/// <summary>
	/// For example, "/mnt/sdcard/jalrevexdata12/account/Account.xml" on Android with GameCurrSP 12.
	/// </summary>
	public static string AccountDataPath {
		get {
			return GameDataPath +"account/Account.xml";
		}
	}

	/// <summary>
	/// Relative fragments; unlike AccountDataPath, they do not include GameDataPath.
	/// </summary>
	public static string HeadDataPath {
		get {
			return "head/";
		}
	}
	public static string ImgDataPath {
		get {
			return "img/";
		}
	}

	
	//存储
	#region // 存储
	private static GameConfigXML configxml;
	static HallURL hallURL;

	/// <summary>
	/// A null file result leaves the previous configxml and PlayerSoundIndex in place. The sound
	/// strings must be comma-separated integers, and Player_Sound2 needs at least as many entries
	/// as Player_Sound1 or indexing throws. For example, "3,5,7" and "4,6,8" give rows {3,5,7} and
	/// {4,6,8}.
	/// </summary>
	public static void InitGameConfig() {
		string s = ConfigManage.GetConfigInfo (GameConfigFile);
		if (s != null) {
			GameConfigXML o = XMlDesSer.XmlDeserialize<GameConfigXML>(s);
			configxml = o;

			string[] p1 = configxml.Player_Sound1.Split(',');
			string[] p2 = configxml.Player_Sound2.Split(',');
			int len = p1.Length;
			PlayerSoundIndex = new int[2, len];
			for(int i=0;i<len;i++) {
				PlayerSoundIndex[0,i] = Convert.ToInt32(p1[i]);
				PlayerSoundIndex[1,i] = Convert.ToInt32(p2[i]);
			}
		}
	}

	/// <summary>
	/// ConstString.Init and GameTip.Init run only after both files have been attempted. A missing
	/// hall URL file leaves hallURL unchanged, which is null on the first call.
	/// </summary>
	public static void ConfigInit() {
		InitGameConfig ();
	

		string hallurl = ConfigManage.GetConfigInfo(HallUrlFile);
		if (hallurl != null) {
			hallURL = XMlDesSer.XmlDeserialize<HallURL>(hallurl);
		}

		ConstString.Init ();
		GameTip.Init ();
	}
	#endregion
}
/// <summary>
/// Holds the service addresses behind GameConfig's URL getters. Array fields hold alternative
/// addresses that callers such as Award choose between at random.
/// </summary>
public class HallURL {

	public string[] LoginIP;	//指定前台跳转的IP
	public string[] LoginIPBak;	//指定备用的IP,如果服务器连接不上就用备用的IP
	public string[] UrlGetNews;//获取游戏动态
	
	public string[] URLSP_Head;//游戏（头部）
	
	public string LogoResPath;
	//Account
	public string REG_URL;   		//注册服务器URL  
	public string REG_CHECK_USERID_URL; //查询游戏帐号
	public string REG_CHECK_NICK_URL; //查询游戏昵称
	public string REG_GET_PHONE_URL; //获取游戏绑定的手机号
	public string REG_UPDATE_URL; //更新游戏绑定的绑定手机号或密码
	public string[] URL_USERHEAD;    //用户头像路径
	public string URL_AUTOREGEST_INFO; //获取账户信息CA
	public string URL_EDIT_REGEST_INFO; //取消账户绑定
	public string[] UrlGetPrizeInfo;//获取游戏兑奖信息
	public string[] UrlGetPrizeConvert;//获取游戏兑奖操作
	public string[] UrlGetUserInfo;//获取游戏兑奖用户个人信息
    public string URL_FindPassword;  //取回密码URL
    public string URL_InputMoney;   //购买游戏货币URL
    public string URL_InputMoney_PC;   //购买游戏货币URL
    public string URL_UpdateVer;    //更新版本URL
    public string URL_GoService;     //客户端服务
	
	public string URL_UplpadHead;//上传头像
	public string URL_BuyItem;
	public string URL_TaskInfo; //获取任务信息
	public string URL_PrizeInfo; //获取任务奖励信息
	public string URL_ItemIco;//拿道具的ico
	public string[] URL_PayConfig;//获取游戏支付配置信息
	public string URL_Friend;//好友
	public string URL_Lbs;//获取Lbs
	public string URL_Hiddenshop;//Lbs商店
	public string URL_Daytask;
	public string URL_GameIco;
	public string URL_GameXml;// 获取游戏Xml
	public string[] URL_Rank;
	public string URL_GetPos;// 测试LBS使用
	public string URL_DownLoadMap;// 从服务器下载地图资源
	public string URL_MoneyCost;// 财神默认携带的筹码
	public string URL_LBS_PHP;// LBS模块的PHP服务器
	public string URL_FBHD;// 判断三方账号是否绑定了微信
	public string URL_UpLoadYuYin;// 三方账号上传语音
	public string URL_GameAdPic;// 游戏广告信息
	public string[] URL_CheckVer;// 用于检测数据文件
	public string URL_ZhuanPan;// 大转盘
	public string URL_SaiZi;// 单双
	public string URL_Randomnick;// 随机昵称

	public string Ad_pic_url;//活动
	public string Active_Url;
	public string Active_adsUrl;
	public string[] URL_GetgameNum;
	public string URL_PC_ScanMa;

}
/// <summary>
/// The field initializers are the values an object starts with before deserialization fills it.
/// </summary>
public class GameConfigXML {
	// 游戏配置文件
	public string GameName;
	public int GameId;	// 版本标示ID
	public bool showSmallGame;
	public int GameCurrSP; // 游戏编号
	public int VersionId = 258;
	public int PlayGameNumPrize = 30; // 不上传分数场次
	public int Matchflag;
	public string Sound_url;
	public string Player_Sound1;
	public string Player_Sound2;
	public int BskAddFen = 25;
	public int Lbs_HD;	// 活动关闭 true
	public int Lbs_Qps;		// 轻扑关闭 true
	public int Lbs_Game;		// 游戏内控件错误 true
	public string LbsCaiShenCost = "2000_0";
	public int TalkingDate = 1;
}


/// <summary>
/// Volumes are stored as whole percentages by truncating val * 100. For example, 0.555 gives 55.
/// The range is not clamped, so 1.5 gives 150.
/// </summary>
public class GameSet {
	public int MusicMute = 0;			// 静音开关用的
	public int SountMute = 0;
	public int MusicVoice = 50;
	public int SoundVoice = 50;
	public void SetMusicVoice(float val) {
		MusicVoice = (int)(val*100);
	}
	public void SetSoundVoice(float val) {
		SoundVoice = (int)(val*100);
	}
}



/// <summary>
/// The eight slots start as null lists until filled.
/// </summary>
public class LoginPrize {

	public List<PrizeItem>[] Prize = new List<PrizeItem>[8];

	/// <summary>
	/// A day of 0 or less returns null, and a day of 8 or more is clamped to the last slot, so day
	/// 10 reads Prize[7]. Slot 0 is never returned, and the returned slot may itself be null.
	/// </summary>
	public List<PrizeItem> GetPrize(int day) {
		if(day <= 0) return null;
		if(day >= Prize.Length) day = Prize.Length-1;
		return Prize[day];
	}
}
