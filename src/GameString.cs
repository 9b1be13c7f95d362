/// <summary>
/// Loads the "game/gameString" text asset through HallResHelper and deserializes its XML into a
/// CNString kept in the static cnString field. Code elsewhere reads display text from that shared
/// instance's fields. Init must run before cnString is read, because the field stays null until
/// then. Calling Init again builds a new CNString and replaces the old one.
/// </summary>
public class GameString
{
	public static CNString cnString;
	public static void Init()
	{
		UnityEngine.TextAsset text = HallResHelper.LoadTexgAsset("game/gameString");
		// XmlDeserialize turns the asset's text into a new CNString, and the result replaces any
		// earlier instance.
		cnString = XMlDesSer.XmlDeserialize<CNString>(text.text);
	}
}

/// <summary>
/// Holds only public string fields, which Init fills from the gameString data. No field has a
/// default, so a field the data leaves unset stays null.
/// </summary>
public class CNString {

	/// <summary>
	/// The blank lines between field groups have no effect on loading.
	/// </summary>
	public string Hu_Shuang;
	public string Hu_XiaoSanYuan;
	public string Hu_DaSanYuan;
	public string Hu_SanYuan;
	public string Hu_KaWuXing;
	public string Hu_Ming;
	public string Hu_SiGuiYi;
	public string Hu_An;
	public string Hu_ShouZhuaYi;
	public string Hu_GangShangPao;
	public string Sf_GangQian;
	public string Sf_Piao;
	public string Sf_BuPiao;
	public string Sf_LiangDao;
	
	public string Hu_Baohu;
	public string Hu_FengYiSe;
	public string Hu_JiangYiSe;
	public string Hu_QingYiSe;
	public string Hu_PengPengHu;
	public string Hu_QuanQiuRen;
	public string Hu_HaiDiLao;
	public string Hu_GangKai;
	public string Hu_GangPao;
	public string Hu_PiHu;
	public string Hu_QiangGang;
	public string Hu_QiDui;
	public string Hu_QuanDaiYao;
	public string Hu_JiangDuiZi;
	public string Hu_QingDuiZi;
	public string Hu_QingQiDui;
	public string Hu_LongQiDui;
	public string Hu_QingLongQiDui;
	public string Hu_JiangQiDui;
	public string Hu_ShuangLongQiDui;
	public string Hu_SanLongQiDui;
	public string Hu_YaoJiuQiDui;
	public string Hu_TianHu;
	public string Hu_DiHu;
	public string Hu_Long;
	public string Hu_Shuanglong;
	public string Hu_Sanlong;
	public string Hu_Jia;

	public string Sf_kaikou;
	public string Sf_zfgang;
	public string Sf_lzgang;
	public string Sf_mgang;
	public string Sf_agang;
	public string Sf_zimo;
	public string Sf_fangcong;
	public string Sf_zhuang;
	public string Sf_yinhu;
	public string Sf_heji;
	public string Sf_fan;
	/// <summary>
	/// The Sf_ and sf_ prefixes differ in case, so fields such as Sf_gangkai and sf_gangkai would
	/// be separate members.
	/// </summary>
	public string sf_chajiao;
	public string sf_buting;
	public string sf_huazhu;
	public string sf_dianpao;
	public string sf_guafengxiayu;
	public string sf_chahuazhu;
	
	public string Sf_chumen;
	public string Sf_dijin;
	public string Sf_cfbl;
	public string Sf_sfjs;
	public string Sf_djjb;
	
	public string Sf_tong;
	public string Sf_tiao;
	public string Sf_wan;
	public string Que_tong;
	public string Que_tiao;
	public string Que_wan;

	//点杠血流
	public string sf_daigen;
	public string sf_gangkai;
	public string sf_gangpao;
	
	public string Sf_bei;
	
	//玩家用来显示牌堆、离开
	public string Tp_paidui;
	public string Tp_likai;
	public string Tp_wait;

    public string Sf_pizi;
	
	/// <summary>
	/// Text for buttons and tips on this screen, beside the scoring text above.
	/// </summary>
	public string btn_Start;
	public string btn_ChangeDesk;
	public string btn_QuitDesk;
	public string gametip_exitDesk;

	public string strLabaIdle;
	public string Liang_xuanze;
	public string Liang_dachu;
    
	public string strZanWeiKaiFang;
}
