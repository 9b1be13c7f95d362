using UnityEngine;
using System;
using System.Collections.Generic;

//-----------UI-------------

	// 界面层级
    public enum UILayer
    {
        /// <summary>
        /// 无效
        /// </summary>
        None = 0,
        /// <summary>
        /// 背景层  最后级层
        /// </summary>
        BackGround = 1,
        /// <summary>
        /// 游戏层 第2
        /// </summary>
        Game = 2,
        /// <summary>
        /// 操作层 第3
        /// </summary>
        Oper = 3,
        /// <summary>
        /// 消息层 第4
        /// </summary>
        MsgBox = 4,
        /// <summary>
        /// 提示层 第5 
        /// </summary>
		OptTop = 5,
		Normal = 6,
    }
	public enum UIAniType
	{
		Alpha=0,
		Move=1,
	}
	//----------------进入动画-------------------
	// 顶底菜单里面用户请求的状态
public enum UserWant
{
	/// <summary>
	/// 获取注册账号 userid 和 pwd
	/// </summary>
	GetRegistAccont=0,
	/// <summary>
	/// 用户是用手机注册
	/// </summary>
	Regist=1,
	/// <summary>
	/// 用户返回 点击注册不成功
	/// </summary>
	Login=2,
	/// <summary>
	/// 用户是否进入房间
	/// </summary>
	InRoom=3,
	/// <summary>
	/// 游戏后进入大厅
	/// </summary>
	Game=4,
	/// <summary>
	/// 充值界面
	/// </summary>
	Recharge=5,
	/// <summary>
	/// 地宝
	/// </summary>
	Dibao=6,
	/// <summary>
	/// 兑换
	/// </summary>
	Duihuan=7,
	/// <summary>
	/// 银行
	/// </summary>
	Yinhang=8,
	/// <summary>
	/// 比赛
	/// </summary>
	Bisai=9,
	/// <summary>
	/// 保险柜
	/// </summary>
	Baofang=10,
	/// <summary>
	/// 个人资料
	/// </summary>
	PlayerInfo=11,
	/// <summary>
	/// 背包
	/// </summary>
	BagItem=12,
	/// <summary>
	/// VIP大厅
	/// </summary>
	Vip=13,
	/// <summary>
	/// LBS
	/// </summary>
	Lbs=14,
		/// <summary>
	/// 其他按钮
	/// </summary>
	OtherBtn=15
}

public delegate void TimeOver(int val);



//-----------配置--------------

public delegate void DownLoadCallBack(WWW www);
public delegate void DownLoadCallback(WWW www,object callbackArg);




//------------游戏--------------
public delegate void Event_Arg(int type,object arg);

public delegate void CallBackFun_NoArg();
public delegate void Event_ConnectResult(bool connected,int type);

public delegate void Event_Login(int ret,Player p,string desc);
public delegate void Event_LoginGame(int ret,Player p);

public delegate void Event_GameState(int state);
public delegate void Event_MatchInfo(GameMatchInfo matchinfo);
public delegate void Event_NewPlayer_EnterDesk(Player p);
public delegate void Event_Player_ExitDesk(Player p);
public delegate void Event_Chat(int type,int type2,int siteIndex,int frmId,string msg);
public delegate void Event_MoreChat(int type,int type2,int siteIndex,int frmId,int uid,int headid,string msg);

public delegate void Event_InputConfig(List<InputInfo> inputInfo);

public delegate void EventLeiDa(int ret);
public delegate void ResultCallback(int result,string resultdesc);
public delegate void InputNumClose(string val,byte oper);
public delegate void Event_MatchState(int bs_type,int bs_index,int bs_state);
public delegate void Event_InputMoney(int cointype,long coinval);
public delegate void Event_GetUserInfo_Finish(int Result,string userid,string pwd,string nick,int sp);
public delegate void BuyItemCallback(int ret,string retdesc,int itemid,int num,int cointype,int coinval);

public delegate void Event_DecodeMsg_2_10(List<RoomType> room);
//查询游戏接口
public delegate void Event_DecodeMsg_2_11(int ret,int opt,CurrRoomInfo roomInfo,string desc);

public delegate void Event_DecodeMsg_2_13(int ret,string desc,int room_index,int deskid,int pwd,int dijin,int opt,string hostname);

public delegate void Event_DecodeMsg_2_2();
public delegate void Event_DecodeMsg_2_20();

public delegate void Event_DecodeMsg_2_50(int type,List<MatchCoin> list);
public delegate void Event_DecodeMsg_2_23(GameMatchInfo match,byte opt,string desc);
public delegate void Event_DecodeMsg_2_30(byte oper,byte state,long val);

public delegate void Event_DecodeMsg_2_31(int opt,int ret,long coin1,long coin2);

public delegate void Event_DecodeMsg_2_74(int ret,int itemid,int num,int usetype,int usetarget,string desc);
public delegate void Event_DecodeMsg_2_75(int itemid,int num,int effictid,int use_uid,int usetarget_uid,int cointype,int coinval,int len,string desc);
public delegate void Event_DecodeMsg_2_76(int ret,int itemid,int num,int ucoin,int giveitem,long givenum,string desc);
public delegate void Event_DecodeMsg_2_77(int ret,int cointype,int coinval,int revcointype,long revcoinVal,int len,string desc);
public delegate void Event_DecodeMsg_2_80();
public delegate void Event_DecodeMsg_2_60(List<achieve> list);

//进入房间
public delegate void Event_DecodeMsg_3_7(int ret,Player player);
public delegate void Event_DecodeMsg_3_8(int type,int id,int num);
public delegate void Event_DecodeMsg_3_11(int type,int uid,int site,byte autoplay,string nick,string filename);

public delegate void Event_KeyCode(KeyCode key);
public delegate void Event_ChangeDeskColor(byte type,int index);
public delegate void Event_SetSound(int type,bool On_Off,float value);


public delegate void Event_Decode_1_10(byte type,int day,byte cointype,int val);
public delegate void Event_Prize(int type,int num);
public delegate void Event_OnUpdate();

public delegate void Event_OnStart();
//排行
public delegate void Event_Score(bool boo);


public delegate void Event_Function();


public delegate void Event_void();
//开始登陆
public delegate void Event_BeginLogin();
//每日任务返回
public delegate void Event_BeginDayTask (int oper);
//---------------------操作事件----------

//操作号，操作结果，显示的文字
public	delegate	void EventLBSoper(int oper,int ret,string desc);

public	delegate	void	Event_WWW_LoadFinish (int	ret,object	obj,WWW	www);

//每日任务
public delegate	void	TaskCallback(int result,string resultdesc,int taskid,int taskstate);


public delegate void UploadHeadCallback(int result,string resultdesc,string filename);

//背包
public delegate	void	GetImgCallBack(int ret,Texture2D Tex,object arg);


public delegate	void	DownItemIcoCallBack(int ret,ShopItem item,Texture2D Texurue);
public delegate	void	DownGameIcoCallBack(gameid item);

public delegate	void	GetPrizeCallback(int result,string resultdesc,int prizetype,int daynum);

public delegate	void	MyFriendOper(int eventid,int ret,string desc,int newcount);
public delegate	void	MyGameOper(int eventid,int ret,string desc);
public delegate	void	MyGetGiftOper(int eventid,int ret,string desc,List<giftrec> val);
public delegate void	MySendGiftOper();
public delegate void	MyGiftOper(int eventid,int ret,string desc,int newcount);
public delegate void	MyChatOper(string jsontext,int oper,string fuid,string sms);
public delegate bool CheckRet(string val);
public delegate string CheckVal(string val);

public enum Gender
{
	UNKNOW = 0,
	MALE = 1,
	FEMALE = 2,
};
public enum Reg_Type
{
	REG_PHONE = 1,		// 手机注册
	REG_EMAIL = 2,		// 邮箱注册
};
public	delegate	void	UIFrmOperRet(int val);


//=============================================================
public enum AccountType
{
	ANONYMOUS = 0,  //set for local
	REGISTERED,     //set for local, means username_password account
	SINA_WEIBO,
	QQ,
	QQ_WEIBO,
	ND91,
	TYPE1 = 11,
	TYPE2,
	TYPE3,
	TYPE4,
	TYPE5,
	TYPE6,
	TYPE7,
	TYPE8,
	TYPE9,
	TYPE10
};

//魔力参数
public enum PaiOper
{
	/// <summary>
	/// 发牌
	/// </summary>
	OPER_FAPAI = 0, 
	/// <summary>
	/// 过
	/// </summary>
	OPER_GUO = 1,
	/// <summary>
	/// 换牌
	/// </summary>
	OPER_HUANPAI = 2,
	/// <summary>
	/// 出牌
	/// </summary>
	OPER_CHUPAI = 3,
	/// <summary>
	/// 吃牌(左)
	/// </summary>
	OPER_CHI_L = 4,
	/// <summary>
	/// 吃牌(中)
	/// </summary>
	OPER_CHI_M = 5,
	/// <summary>
	/// 吃牌(右)
	/// </summary>
	OPER_CHI_R = 6,
	/// <summary>
	/// 碰牌
	/// </summary>
	OPER_PENG = 7, 
	/// <summary>
	/// 明杠
	/// </summary>
	OPER_MGANG = 8,
	/// <summary>
	/// 补杠
	/// </summary>
	OPER_BGANG = 9,
	/// <summary>
	/// 暗杠
	/// </summary>
	OPER_AGANG = 10,
	/// <summary>
	/// 皮子=万能牌
	/// </summary>
	OPER_PIZI = 11, 
	/// <summary>
	/// 翻财神(癞子杠)
	/// </summary>
	OPER_LAIZIG = 12,
	/// <summary>
	/// 补花
	/// </summary>
	OPER_BUHUA = 13, 
	/// <summary>
	/// 听牌
	/// </summary>
	OPER_TING = 14, 
	/// <summary>
	/// 加倍
	/// </summary>
	OPER_JIABEI = 15,
	/// <summary>
	/// 胡牌
	/// </summary>
	OPER_HU = 16, 
	/// <summary>
	/// 炸胡
	/// </summary>
	OPER_ZHAHU = 17, 
	/// <summary>
	/// 海底捞胡
	/// </summary>
	OPER_HAIDILAO = 18, 
	/// <summary>
	/// 亮倒
	/// </summary>
	OPER_LIANGDAO = 19, 

	/// <summary>
	/// 不飘
	/// </summary>
	OPER_BUPIAO = 20, 
	/// <summary>
	/// 飘一
	/// </summary>
	OPER_PIAO1= 21, 
	/// <summary>
	/// 飘二
	/// </summary>
	OPER_PIAO2= 22,
	/// <summary>
	/// 飘三
	/// </summary>
	OPER_PIAO3= 23, 
	/// <summary>
	/// 飘四
	/// </summary>
	OPER_PIAO4 = 24, 
	/// <summary>
	/// 飘五
	/// </summary>
	OPER_PIAO5= 25, 
	/// <summary>
	/// 飘六
	/// </summary>
	OPER_PIAO6= 26, 
	/// <summary>
	/// 飘七
	/// </summary>
	OPER_PIAO7 = 27, 
	/// <summary>
	/// 飘八
	/// </summary>
	OPER_PIAO8= 28, 
	/// <summary>
	/// 飘九
	/// </summary>
	OPER_PIAO9 = 29, 

	/// <summary>
	/// 无操作
	/// </summary>
	OPER_NULL= 30 
	
};

public enum MajiangVal
{
    DONGFENG_MAJIANG = 1, 	//东风
	NANFENG_MAJIANG = 2, 	//南风
	XIFENG_MAJIANG = 3, 	//西风
	BEIFENG_MAJIANG = 4, 	//北风
	HONGZHONG_MAJIANG = 5, 	//红中
	FACAI_MAJIANG = 6, 	//发财
	BAIBAN_MAJIANG = 7, 	//白板
	YITIAO_MAJIANG = 10, 	//一条 
	ERTIAO_MAJIANG= 11, 
	SANTIAO_MAJIANG = 12, 
	SITIAO_MAJIANG = 13, 
	WUTIAO_MAJIANG = 14, 
	LIUTIAO_MAJIANG = 15, 
	QITIAO_MAJIANG = 16, 
	BATIAO_MAJIANG = 17, 
	JIUTIAO_MAJIANG = 18, 	//九条
	YIWAN_MAJIANG = 21, 	//一万
	ERWAN_MAJIANG= 22, 
	SANWAN_MAJIANG = 23, 
	SIWAN_MAJIANG = 24, 
	WUWAN_MAJIANG = 25, 
	LIUWAN_MAJIANG = 26, 
	QIWAN_MAJIANG = 27, 
	BAWAN_MAJIANG = 28, 
	JIUWAN_MAJIANG = 29, 	//九万
	YITONG_MAJIANG = 32, 	//一筒
	ERTONG_MAJIANG= 33, 
	SANTONG_MAJIANG = 34, 
	SITONG_MAJIANG = 35, 
	WUTONG_MAJIANG = 36, 
	LIUTONG_MAJIANG = 37, 
	QITONG_MAJIANG = 38, 
	BATONG_MAJIANG = 39, 
	JIUTONG_MAJIANG = 40, 	//九筒
	ANYTHING_MAJIANG = 43//皮子
}

public	delegate	void	AfterMjDone(System.Object	sender);

// 牌的操作
public enum MjAni
{
	/// <summary>
	/// 掉落动作 
	/// </summary>
	mjDaopai = 0,
	/// <summary>
	/// 移动开始动作
	/// </summary>
	mjMoveBeg=1,
	/// <summary>
	/// 移动结束动作 用于发牌时的移动
	/// </summary>
	mjMoveEnd=2,
	/// <summary>
	/// 发完牌最后看到的动画
	/// </summary>
	mjNextAni=3,
	/// <summary>
	/// 普通立起来的动作 小
	/// </summary>
	mjStandAni=4,
	/// <summary>
	/// 普通立起来的动作 小
	/// </summary>
	mjStandAni1=5,
	/// <summary>
	/// 普通立起来的动作 大
	/// </summary>
	mjStandBigAni=6,
	/// <summary>
	/// 翻牌的动作  一回合结束后 让玩家摸到的牌为 此时看到的为背面
	/// </summary>
	mjTurnOverAni=7,
	/// <summary>
	/// 掉落动作 
	/// </summary>
	mjPupai=8
};

public enum EffectNameIndex
{
	None = 100,
		CurrPai = 0,	//当前牌
		Zimo,
		Fangpao,
		Chi,
		Peng,
		Gang,
		Hu,
		Huang,
		Liang,
	bupiao,
		piao1,
		piao2,
		piao3,
		piao4,
		piao5,
		piao6,
		piao7,
		piao8,
		piao9
};

public	delegate	void MjClick(Majiang val,int way);

public enum MjColor
{
	/// <summary>
	/// 普通状态
	/// </summary>
	normal,
	/// <summary>
	/// 选择状态
	/// </summary>
	select,
	/// <summary>
	/// 活动状态
	/// </summary>
	active,
	/// <summary>
	/// 不可点击状态
	/// </summary>
	unclick
}
public static class GameInfo
{
	public	static 	long		DiBaoMoney;
}
