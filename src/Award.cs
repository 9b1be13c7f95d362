/*
 * Loads a prize catalogue from one of several mirror URLs into per-category lists of GameAwards,
 * downloads award images on request, and posts prize-redemption and user-contact requests. The
 * shared state is all static. mon must be set before DownLoadAwardImg, askGetPrize or
 * askGetUserInfo, since each starts its coroutine on it. askAwardXml is itself a coroutine that
 * the caller must start. dh_myinfo is filled by IEaskGetUserInfo, then read by IEaskGetPrize and
 * by GameAwards.CheckAwardUInfo.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public delegate void  LoadImgFinish(GameAwards ga);
public delegate void  AwardCallBack(int ret);
public static class Award
{
	public static MonoBehaviour mon;
	static GameAwards selectAward;
	/// <summary>
	/// Slot 0 collects awards with hot &gt; 0. Every award is also added to the slot matching its
	/// ptype, so a ptype-0 award with hot &gt; 0 appears twice in slot 0. A ptype outside 0..3
	/// throws inside the parse try and stops the load.
	/// </summary>
	public static List<GameAwards>[] awardCurrAwardArr = new List<GameAwards>[4] ;
	public static bool IsLoadXml = false;
	public static dh_userInfo dh_myinfo = new dh_userInfo();
	public static event LoadImgFinish eventLoadImgFinish;

	/// <summary>
	/// Builds a random order of mirror indices by doing Length swaps of two positions, each
	/// position being Random.Range(0,100) % Length. It then tries the mirrors in that order until
	/// one answers without error. The lists are recreated first, so a reload discards earlier
	/// entries.
	/// </summary>
	public static IEnumerator askAwardXml ()
	{
		int urlidx = 0;
		int[] index = new int[GameConfig.UrlGetPrizeInfo.Length];
		for (int i = 0; i < GameConfig.UrlGetPrizeInfo.Length; i ++) {
			index[i] = i ;
		}
		for (int i = 0; i < GameConfig.UrlGetPrizeInfo.Length; i ++) {
			int idx1 = UnityEngine.Random.Range(0,100)%GameConfig.UrlGetPrizeInfo.Length;
			int idx2 = UnityEngine.Random.Range(0,100)%GameConfig.UrlGetPrizeInfo.Length;
			int tmp = index[idx1];
			index[idx1] = index[idx2];
			index[idx2] = tmp;
		} 
		for (int k=0; k<awardCurrAwardArr.Length;k++) {
			awardCurrAwardArr[k] = new List<GameAwards>();
		}

		WWW www =null; 
		// If every mirror fails, www keeps the last failed request and the parse below ends in the
		// catch, leaving the lists empty. With no mirrors at all, www stays null and the parse
		// also ends in the catch.
		while (urlidx < GameConfig.UrlGetPrizeInfo.Length) {
			www = new WWW (GameConfig.UrlGetPrizeInfo [index[urlidx]] + MessageLogic.MyGameInfo.sp + ".xml");
			urlidx ++;
			yield return www;

			if(www.error == null) break;
		}
		try {
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (www.text);
			XmlNode node = xml.SelectSingleNode ("//urls");
			int num = int.Parse (node.Attributes ["num"].Value);
			// Picks one of the num <u> entries, whose ids run from 1 to num. For example, num 4
			// and a roll of 57 give 57 % 4 + 1 = 2, so u[@id=2] is used. Its ad attribute becomes
			// the base path for every award image.
			int rdmIdx = UnityEngine.Random.Range (0, 100) % num + 1;
			node = node.SelectSingleNode ("u[@id=" + rdmIdx + "]");

			GameAwards.UrlPath = node.Attributes ["ad"].Value;

			node = xml.SelectSingleNode ("//prize");
			num = int.Parse (node.Attributes ["num"].Value);
			// Entries are looked up by id from 1 to num rather than by document order. A missing
			// id throws, and awards added before it are kept.
			for(int i=0;i<num;i++) {
				XmlNode nodechild = node.SelectSingleNode ("p[@id=" + (i + 1) + "]");
				GameAwards tmpAward = new GameAwards ();
				tmpAward.awardID = 		int.Parse (nodechild.Attributes ["pid"].Value);
				tmpAward.strName = 		nodechild.Attributes ["name"].Value;
				tmpAward.strUrlimg = 	nodechild.Attributes ["ad"].Value;
				tmpAward.coinType = 	int.Parse (nodechild.Attributes ["coint"].Value);
				tmpAward.coinVal = 		int.Parse (nodechild.Attributes ["val"].Value);
				tmpAward.des = 			nodechild.Attributes ["str"].Value;
				tmpAward.awardType = 	int.Parse (nodechild.Attributes ["addrtype"].Value);
				tmpAward.ptype = 	 	int.Parse (nodechild.Attributes ["ptype"].Value);
				// The hot and sort attributes must exist; an empty value just leaves the default
				// of 0.
				if (nodechild.Attributes ["hot"].Value != string.Empty) 
					tmpAward.hot = int.Parse (nodechild.Attributes ["hot"].Value);
				if (nodechild.Attributes ["sort"].Value != string.Empty) 
					tmpAward.sort = int.Parse (nodechild.Attributes ["sort"].Value);
				if (tmpAward.hot > 0){
					awardCurrAwardArr [0].Add (tmpAward);
				}
				awardCurrAwardArr [tmpAward.ptype].Add (tmpAward);
			}
			IsLoadXml = true;
		} catch(Exception) {
		}
		// Runs even after a failed parse. b - a gives descending order, so hot 5 sorts before hot
		// 2.
		awardCurrAwardArr [0].Sort (delegate(GameAwards a, GameAwards b) {
			return b.hot - a.hot;
		});
		for(int i=1; i< awardCurrAwardArr.Length;i++) {
			awardCurrAwardArr [i].Sort (delegate(GameAwards a, GameAwards b) {
				return b.sort - a.sort;
			});
		}
	}
	public static void DownLoadAwardImg(GameAwards award) {
		if (award.image == null) {
			mon.StartCoroutine (loadImage(award,GameAwards.UrlPath + award.strUrlimg));
		}
	}
	public static IEnumerator loadImage(GameAwards award,string url) {
		WWW www = new WWW (url);
		yield return www;
		try {
			// A response of exactly 2847 bytes is not assigned. The event fires whenever image is
			// non-null, including an image kept from an earlier download.
			if(www.error == null &&  www.bytes.Length != 2847) award.image = www.texture;
			if(eventLoadImgFinish != null  && award.image != null)
				eventLoadImgFinish(award);
			www.Dispose();
		} catch(Exception) {
			www.Dispose();
		}
	}

	public static void askGetPrize (GameAwards aw,AwardCallBack callback)
	{
		mon.StartCoroutine (IEaskGetPrize (aw,callback));
	}
	/// <summary>
	/// Posts the award id, the dh_myinfo fields and the server time. ckey hashes uid, award id, QQ,
	/// TelMoney, Bianma, Tel and time concatenated in that order, leaving out Name and Addr. One
	/// random mirror is used with no retry. callback runs once with ret, which stays 0 if the
	/// response does not parse.
	/// </summary>
	public static IEnumerator IEaskGetPrize (GameAwards aw,AwardCallBack callback)
	{
		int ret = 0;

		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		string time = MessageLogic.Time_Server.ToString();
		string uid = MessageLogic.MyGameInfo.uid.ToString();
		form.AddField( "uid", uid);
		form.AddField( "pid", aw.awardID);
		form.AddField( "qq", dh_myinfo.QQ);
		form.AddField( "telmoney", dh_myinfo.TelMoney);
		form.AddField( "uname", dh_myinfo.Name);
		form.AddField( "bianma", dh_myinfo.Bianma);
		form.AddField( "addr", dh_myinfo.Addr);
		form.AddField( "tel", dh_myinfo.Tel);
		form.AddField( "time", time);
		string md5psw= MessageDate.JalrevexPwdMd5 (uid + aw.awardID.ToString() + dh_myinfo.QQ + dh_myinfo.TelMoney + dh_myinfo.Bianma + dh_myinfo.Tel + time );
		form.AddField( "ckey", md5psw);

		int urlidx = UnityEngine.Random.Range (0, 100) % GameConfig.UrlGetPrizeConvert.Length;
		UnityEngine.WWW www = new UnityEngine.WWW (GameConfig.UrlGetPrizeConvert [urlidx], form);
		yield return www;
		try {
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (www.text);
			XmlNode node = xml.SelectSingleNode ("//user");
			ret = int.Parse (node.Attributes ["state"].Value);
			// If dhk is missing or invalid, the throw comes after ret is set, so the callback
			// still gets the state but m_Coin5 is not updated.
			long dhk = long.Parse(node.Attributes ["dhk"].Value);
			switch(ret) {
				case 9:
					Desk.Players[0].m_Coin5 = dhk;
					break;
				case 6:
					break;
			}
		} catch(Exception) {
		}
		callback(ret);
	}


	#region /// 奖品信息
	//奖品信息
	public static void askGetUserInfo ()
	{
		mon.StartCoroutine (IEaskGetUserInfo ());
	}
	/// <summary>
	/// Yields one frame at a time until Time_Server reaches 100, then posts uid and time with ckey
	/// = hash(uid + time). Only state 1 overwrites all six dh_myinfo fields.
	/// </summary>
	public static IEnumerator IEaskGetUserInfo ()
	{
		while (MessageLogic.Time_Server < 100) {
			yield return 1;
		}
		UnityEngine.WWWForm form = new UnityEngine.WWWForm();
		string time = MessageLogic.Time_Server.ToString();
		string uid = MessageLogic.MyGameInfo.uid.ToString();
		form.AddField( "uid", uid);
		form.AddField( "time", time);
		string md5psw= MessageDate.JalrevexPwdMd5 (uid + time );
		form.AddField( "ckey", md5psw);
		
		int urlidx = UnityEngine.Random.Range (0, 100) % GameConfig.UrlGetUserInfo.Length;
		UnityEngine.WWW www = new UnityEngine.WWW (GameConfig.UrlGetUserInfo [urlidx], form);
		yield return www;
		
		try {
			XmlDocument xml = new XmlDocument ();
			xml.LoadXml (www.text);
			XmlNode node = xml.SelectSingleNode ("//userAddr");

			int ret = int.Parse (node.Attributes ["state"].Value);
			if(ret == 1) {
				dh_myinfo.QQ = 		node.Attributes ["qq"].Value;
				dh_myinfo.TelMoney = node.Attributes ["telmoney"].Value;
				dh_myinfo.Name = 	node.Attributes ["uname"].Value;
				dh_myinfo.Bianma = 	node.Attributes ["bianma"].Value;
				dh_myinfo.Addr =  	node.Attributes ["addr"].Value;
				dh_myinfo.Tel =  	node.Attributes ["tel"].Value;
			}
		} catch(Exception) {
		}
	}
	static void Clear() {
	}
	#endregion
}
	
public class GameAwards {
	public static string UrlPath;
	public Texture image;
	public int awardID;
	public string strName;
	public string strUrlimg;
	public int coinType;
	public int coinVal;
	public string des;
	public int hot;
	public int sort;
	public int ptype;
	public int awardType; // 0为无， 1话费级别， 2QQ级别， 3地址级别

	public GameAwards() {

	}
	/// <summary>
	/// For example, coinVal 500 with coinType 2 gives "500" + CoinName[2]; zero or a negative value
	/// gives strMianFei.
	/// </summary>
	public string strCoin {
		get {
			if(coinVal > 0) 	
				return coinVal.ToString() + ConstString.CoinName[coinType];
			return ConstString.Constring.strMianFei;
		}
	}
	//返回-1 所所要求类型无效
	public int CheckAward (Player p) {
		int a = 0;
		switch (coinType) {
		case 0: if (p.m_Coin0 < coinVal)a=1; break;
		case 1:	if (p.m_Coin1 < coinVal)a=2; break;
		case 2:	if (p.m_Coin3 < coinVal)a=3; break;
		case 3: if (p.m_Coin4 < coinVal)a=4; break;
		case 4: if (p.m_Coin3 < coinVal)a=5; break;
		case 5: if (p.m_Coin5 < coinVal)a=6; break;
		case 6: if (p.m_Coin6 < coinVal)a=7; break;
		case 7: if (p.m_Coin7 < coinVal)a=8; break;
		default : a=-1; break;
		}
		return a;
	}
	/// <summary>
	/// Returns 0 when the contact data the award needs is filled in, awardType when it is not, and
	/// -1 for an unknown type.
	/// </summary>
	public int CheckAwardUInfo() {
		int a = 0; 
		switch (awardType) {
		case 0:  
			break;
		case 1: 
			if(Award.dh_myinfo.TelMoney == string.Empty) a = 1;
			break;
		case 2: 
			if (Award.dh_myinfo.QQ == string.Empty)  a = 2;
			break;
		case 3: 
			if (Award.dh_myinfo.Name == string.Empty || Award.dh_myinfo.Tel == string.Empty ||
			    Award.dh_myinfo.Bianma == string.Empty || Award.dh_myinfo.Addr == string.Empty) a = 3;
			break;
		default: a = -1; break;
		}
		return a;
	}
}
public class dh_userInfo {
	public string QQ = string.Empty;
	public string TelMoney = string.Empty;
	public string Name = string.Empty;
	public string Bianma = string.Empty;
	public string Addr = string.Empty;
	public string Tel = string.Empty;
}
