/*
 * Sends and parses the game-level (MSG_CMD_GAME) messages of the network protocol. Awake
 * subscribes DealGameMsg to MessageLogic.event_MessageArrivaled for the instance that becomes
 * Self, and OnDestroy removes that handler and clears Self. DealGameMsg routes each message by
 * sub-command to a DealMsg_4_* parser. Each parser reads fields in a fixed wire order, maps server
 * site IDs to local player indexes through Desk, and passes the results to GameRun, its mjHelper,
 * or UI singletons. The SendMsg_4_* methods start a message with InitMessageHead, write payload
 * bytes in order and send it through MessageManage.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using com.velroria.game.xingzha_hbmj;

/// <summary>
/// 游戏中所有的消息发送和处理
/// </summary>
public class GameMsg : MonoBehaviour
{
	
	//定义单例引用
	private static GameMsg self = null;
	
	public static GameMsg Self {
		get { return self; }
	}
	//	保证唯一性
	void Awake ()
	{
		if (self == null) {
			self = this;
			// Only the instance that becomes Self subscribes, so duplicate instances never receive
			// messages.
			MessageLogic.event_MessageArrivaled += new Event_MessageArrivaled (DealGameMsg);
		}
	}

	void OnDestroy ()
	{
		// Removing a new delegate with the same target and method detaches the one added in Awake;
		// for an instance that never subscribed, this removal does nothing.
		MessageLogic.event_MessageArrivaled -= new Event_MessageArrivaled (DealGameMsg);
		if (self == this) {
			self = null;
		}
	}
	
	private void DealGameMsg (MessageDate msg)
	{
		// Messages with another main command or an unlisted sub-command are ignored and their
		// bytes are left unread.
		if (msg.MessageCmd == ProtocalConstants.MSG_CMD_GAME) {
			switch (msg.MessageSCmd) {
			case ProtocalConstants.MSG_GAME_USERREADY:
				DealMsg_4_1 (msg);
				break;
			case ProtocalConstants.MSG_GAME_SELECTPIAO:
				DealMsg_4_9 (msg);
				break;
	        case ProtocalConstants.MSG_GAME_SENDCARD:
				DealMsg_4_10 (msg);          
				break;
			case ProtocalConstants.MSG_GAME_READGAME:
				DealMsg_4_11 (msg);
				break;
			case ProtocalConstants.MSG_GAME_CAIFU:
				DealMsg_4_12 (msg);
				break;
			case ProtocalConstants.MSG_GAME_LIANGDAO:
				DealMsg_4_13 (msg);
				break;
			case ProtocalConstants.MSG_GAME_QIPAI:
				DealMsg_4_20 (msg);
				break;
			case ProtocalConstants.MSG_GAME_OPER:
				DealMsg_4_21 (msg);
				break;
			case ProtocalConstants.MSG_GAME_HU:
				DealMsg_4_22 (msg);
				break;
			case ProtocalConstants.MSG_GAME_HUGAMEOVER:
				DealMsg_4_48 (msg);
				break;
			case ProtocalConstants.MSG_GAME_LEFTPAI:
				DealMsg_4_49 (msg);
				break;
			case ProtocalConstants.MSG_GAME_SUANFEN:
				DealMsg_4_50 (msg);
				break;
			case ProtocalConstants.MSG_GAME_RECONNECT:
				DealMsg_4_60 (msg);
				break;
                case ProtocalConstants.MSG_GAME_HIAAGAINREADY:
                    DealMsg_4_100(msg);
				break;
			}
		}
	}
	#region 发送消息
	public void SendMsg_4_1 (bool isReady)
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_USERREADY);
		// Not ready sends TYPE10; ready replaces it with TYPE20.
		byte readType = ProtocalConstants.MSG_GAME_USERREADY_TYPE10;
		if (isReady){
			readType = ProtocalConstants.MSG_GAME_USERREADY_TYPE20;
		}
		md.WriteDate (readType);
		MessageManage.SendMessage (md);
	}
	
	public void SendMsg_4_9 (byte piaomax, byte opt)
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_SELECTPIAO);
		// The payload is three single bytes: own site ID, piaomax, opt.
		byte siteId = Desk.GetMySiteID ();
		md.WriteDate (siteId);
		md.WriteDate (piaomax);
		md.WriteDate (opt);
		MessageManage.SendMessage (md);
	}

    public void SendMsg_4_10()
    {
        MessageDate md = new MessageDate();
        MessageManage.InitMessageHead(md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_SENDCARD);
        byte siteId = Desk.GetMySiteID();
        md.WriteDate(siteId);
		MessageManage.SendMessage (md);
	}
	
	public void SendMsg_4_11 ()
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_READGAME);
		byte siteId = Desk.GetMySiteID ();
		md.WriteDate (siteId);
		MessageManage.SendMessage (md);
	}
	
	public void SendMsg_4_13 (List<byte> Liangpai, byte annum)
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_LIANGDAO);
		// The first byte written is always 1, whatever annum is; annum itself goes after the
		// cards.
		byte annu = 1;
		md.WriteDate (annu);
		byte siteId = Desk.GetMySiteID ();
		md.WriteDate (siteId);
		byte cardNum = (byte)Liangpai.Count;
		md.WriteDate (cardNum);
		// Sort reorders the caller's list in place, so the cards go out in ascending byte order.
		Liangpai.Sort ();

		foreach (byte b in Liangpai) {
			md.WriteDate (b);
		}
		// The multiplication is byte arithmetic and wraps: 86 * 3 = 258 is sent as 2.
		annum *= 3;
		md.WriteDate (annum);
		MessageManage.SendMessage (md);
	}
	
	public void SendMsg_4_21 (PaiOper oper, byte pai, byte type)
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_OPER);
		byte siteId = Desk.GetMySiteID ();
		md.WriteDate (siteId);
		// The operation is written as a single byte.
		md.WriteDate ((byte)oper);
		md.WriteDate (pai);
		md.WriteDate (type);
		MessageManage.SendMessage (md);
	}

	public void SendMsg_4_22 ()
	{
		MessageDate md = new MessageDate ();
		MessageManage.InitMessageHead (md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_HU);
		byte siteId = Desk.GetMySiteID ();
		md.WriteDate (siteId);
		// A trailing zero byte follows the site ID.
		md.WriteDate ((byte)0);
		MessageManage.SendMessage (md);
	}
    public void SendMsg_4_100()
    {
        MessageDate md = new MessageDate();
        MessageManage.InitMessageHead(md, ProtocalConstants.MSG_CMD_GAME, ProtocalConstants.MSG_GAME_HIAAGAINREADY);
        // The payload is only the byte 1, with no site ID.
        byte type = 1;
        md.WriteDate(type);
        MessageManage.SendMessage(md);
    }
    #endregion	
	
	#region 解析消息
	
	void DealMsg_4_1 (MessageDate msg)
	{
		byte currSite = msg.ReadByte ();
		byte isReaded = msg.ReadByte (); 
		// The server site ID is mapped to a local player index before GameRun sees it.
		byte index = Desk.GetPlayerIndexBySiteId (currSite);
		GameRun.Self.G_PlayerReady (index, isReaded);
	}

    void DealMsg_4_9(MessageDate msg)
    {
        byte siteId = msg.ReadByte();
        byte piaoMax = msg.ReadByte();
        byte optType = msg.ReadByte(); 
        byte index = Desk.GetPlayerIndexBySiteId(siteId);
        GameRun.Self.G_PlayerSelectPiao(index, piaoMax, optType);
	}
	
	//发牌
	void DealMsg_4_10 (MessageDate msg)
	{
		// Layout: current site, site, four foldPai bytes, one more byte, a count, then that many
		// tile bytes; all are read even when the hand is not used.
		byte currSite = msg.ReadByte ();
		byte siteId = msg.ReadByte ();
		byte[] foldPai = new byte[4];
		foldPai [0] = msg.ReadByte ();
		foldPai [1] = msg.ReadByte ();
		foldPai [2] = msg.ReadByte ();
		foldPai [3] = msg.ReadByte ();
		byte doNtMakeGPS = msg.ReadByte ();
		byte num = msg.ReadByte ();
		
		List<byte> paiList = new List<byte> ();
		for (int i = 0; i < num; i++) {
			paiList.Add (msg.ReadByte ());
		}
		byte currIndex = Desk.GetPlayerIndexBySiteId (currSite);
        byte siteindex = Desk.GetPlayerIndexBySiteId(siteId);
        // The list is shuffled and the game started only when the current site maps to index 0;
        // otherwise the message is consumed and dropped.
        if (currIndex == 0) {
			for (int i = 0; i < 100; i++) {
				// There are 100 random swaps. Range(1, 100) yields 1 to 99, reduced modulo num to
				// a valid position: with num 13, a roll of 40 picks index 1.
				int s = UnityEngine.Random.Range (1, 100) % num;
				int d = UnityEngine.Random.Range (1, 100) % num;
				byte temp = paiList [s];
				paiList [s] = paiList [d];
				paiList [d] = temp;
        }
            GameRun.Self.G_Begin(siteindex, foldPai, paiList);
		} 
	}

	void DealMsg_4_11 (MessageDate msg)
	{
		// The payload is not parsed; the client answers with its own site ID.
		Self.SendMsg_4_11 ();
	}

	void DealMsg_4_12 (MessageDate msg)
	{
		// All four Int32 values are read to consume the payload, but only the first and third are
		// passed on.
		int cr = msg.ReadInt32 ();
		int others = msg.ReadInt32 ();
		int my = msg.ReadInt32 ();
		int rr = msg.ReadInt32 ();
		GameRun.Self.G_SetCaifu (cr, my);
	}

	void DealMsg_4_20 (MessageDate msg)
	{
		byte currSit = msg.ReadByte ();
		// Here the operation is read as an Int32, while DealMsg_4_21 reads it as one byte.
		PaiOper oper = (PaiOper)msg.ReadInt32 ();
		byte paiVal = msg.ReadByte ();
		int fen = msg.ReadInt32 ();
		byte playerIndex = Desk.GetPlayerIndexBySiteId (currSit);
		GameRun.Self.G_Qipai (playerIndex, oper, paiVal, fen);
	}

	void DealMsg_4_21 (MessageDate msg)
	{
		byte currSite = msg.ReadByte ();
		PaiOper oper = (PaiOper)msg.ReadByte ();
		byte pai = msg.ReadByte ();
		byte pai1 = msg.ReadByte ();
		byte playerIndex = Desk.GetPlayerIndexBySiteId (currSite);
		GameRun.Self.G_Oper (playerIndex, oper, pai, pai1);
	}

	void DealMsg_4_22 (MessageDate msg)
	{
		byte siteId = msg.ReadByte ();
		byte isAnGang = msg.ReadByte ();
		long typefen = msg.ReadInt64 ();
		long gangfen = msg.ReadInt64 ();
		long hupai = msg.ReadInt64 ();
		byte playerIndex = Desk.GetPlayerIndexBySiteId (siteId);
		// The result reaches mjHelper only when the site maps to index 0.
		if (playerIndex == 0) {
			GameRun.Self.mjHelper.AskHuCallBack (isAnGang, typefen, gangfen, hupai);
		}
	}

	void DealMsg_4_48 (MessageDate msg)
	{
		byte seat = msg.ReadByte ();
		byte index = Desk.GetPlayerIndexBySiteId (seat);
		// For any other index, the rest of the message is left unread.
		if (index == 0) {
			GameHuRet shuju = new GameHuRet ();
			shuju.userNames [index] = Desk.Players [index].Nick;
			shuju.fangjiandijin = msg.ReadInt32 ();
			//房间底金
			shuju.caifubeilv = msg.ReadInt32 ();
			//番的倍率
			msg.ReadInt32 ();
			//层的倍率
			msg.ReadByte ();
			//胡法保护人
			msg.ReadByte ();
			//包庄人
			msg.ReadByte ();
			//点炮人
			long shangfen = msg.ReadInt64 ();
			//剩余分数
			long huSeat = msg.ReadInt64 ();
			//胡的分数
			long huidingfen = msg.ReadInt64 ();
			shuju.winfan = msg.ReadInt32 ();
			byte count = msg.ReadByte ();
			//输的人数
			shuju.losecount = count;
			// Loser seats are skipped; only their count is kept.
			for (byte i = 0; i < count; i++) {
				msg.ReadByte ();
				//输的人的位置
			} 
			shuju.Init (shangfen, huSeat, huidingfen);
			GameRun.Self.G_Hupai (shuju);
		}
	}

	void DealMsg_4_49 (MessageDate msg)
	{
		byte userNum = msg.ReadByte ();
		// Arrays are sized by userNum but indexed by mapped player index, so every mapped index
		// must be below userNum.
		List<byte> []huList = new List<byte>[userNum ];//存储牌到左边
		for (byte i = 0; i < userNum; i++) {
			byte seat = Desk.GetPlayerIndexBySiteId (msg.ReadByte ());	
			huList [seat] = new List<byte> ();
			byte alength = msg.ReadByte ();
			
			byte pai, v;
			byte j = 0;
			// Run-length pairs give a tile value, then a repeat count; j accumulates counts up to
			// alength. With alength 3, the pairs (5,2) and (9,1) yield 5, 5, 9.
			while (j < alength) {
				pai = msg.ReadByte ();
				v = msg.ReadByte ();
				for (int k = 0; k < v; k++) {
					huList [seat].Add (pai);
				}
				
				j += v;
			}
		}
		byte num = msg.ReadByte ();
		List<byte> la = new List<byte> ();
		for (int i = 0; i < num; i++) {
			la.Add (msg.ReadByte ());
		}
		byte num1 = msg.ReadByte ();
		List<byte>[] mlhander = new List<byte>[num1];//存储牌到左边
		List<byte>[] mlcanmingGang = new List<byte>[num1];//明杠可显示牌
		byte[] shumingGang = new byte[num1];
		// Per seat: count-prefixed hand bytes, count-prefixed mingGang bytes, then a single count
		// byte.
		for (byte i = 0; i < num1; i++) {
			byte seat = Desk.GetPlayerIndexBySiteId (msg.ReadByte ());
			mlhander [seat] = new List<byte> ();
			mlcanmingGang [seat] = new List<byte> ();
			
			//手牌
			byte nums1 = msg.ReadByte ();
			for (byte index = 0; index < nums1; index++) {
				mlhander [seat].Add (msg.ReadByte ());
			}
			//可以明杠牌
			byte nums2 = msg.ReadByte ();
			for (byte index = 0; index < nums2; index++) {
				mlcanmingGang [seat].Add (msg.ReadByte ());
			}
			//可以明杠个数
			shumingGang [seat] = msg.ReadByte ();
		}
		GameRun.Self.G_SetLeftPai (huList, mlhander, la, mlcanmingGang, shumingGang);
	}

	void DealMsg_4_50 (MessageDate msg)
	{
		// Several header fields, such as seatFengding, iantype, yi and reserved, are read only to
		// keep the read position aligned.
		byte seatFengding = msg.ReadByte ();
		byte iantype = msg.ReadByte ();
		int fangjianDijin = msg.ReadInt32 ();
		int fengrui = msg.ReadInt32 ();
		int yi = msg.ReadInt32 ();
		int fengdinglevel = msg.ReadInt32 ();
		int reserved = msg.ReadInt32 ();
		byte huanum1 = msg.ReadByte ();
		//1 表示杠上开花  
		byte huanum2 = msg.ReadByte ();
		//1 表示扫杠
		byte huanum3 = msg.ReadByte ();
		//抢杠胡
		SuanfenRet shuju = new SuanfenRet ();
		shuju.fangjiandijing = fangjianDijin;
		shuju.caifubeilv = fengrui;
		shuju.fengdinglevel = fengdinglevel;
		byte count = msg.ReadByte ();
		// Each player block is read in a fixed order; skipping any read would misalign every later
		// field.
		for (int i = 0; i < count; i++) {
			byte siteid = msg.ReadByte ();
			byte index = Desk.GetPlayerIndexBySiteId (siteid);
			shuju.userNames [index] = Desk.Players [index].Nick;
			byte piao = msg.ReadByte ();
			shuju.piaoCount [index] = piao;
			long shuiPiao = msg.ReadInt64 ();
			shuju.piaoFen [index] = shuiPiao;
			long gangfen = msg.ReadInt64 ();
			shuju.gangfen [index] = gangfen;
			long huser = msg.ReadInt64 ();
			shuju.hupai [index] = huser;
			byte type = msg.ReadByte ();
			long type1FenShu = msg.ReadInt64 ();
			long type2FenShu = msg.ReadInt64 ();
			long type3FenShu = msg.ReadInt64 ();
			// A nonzero type2FenShu both adds the player to WinerIndex and plays the HU sound
			// below.
			if (type2FenShu != 0) {
				shuju.WinerIndex.Add (index);
			}
			shuju.Sethutype (type1FenShu, type2FenShu, type3FenShu, index);
			shuju.AllAddAniString (index);
			if (type2FenShu != 0) {
				SoundHelper.Self.PlayOper (index, PaiOper.OPER_HU, shuju.huSoundId);
			}
			//获取两到的状态
			byte isliangdao = msg.ReadByte ();
			// isliangdao is true only for the byte 1; the raw byte is also kept in liangdaobyte.
			if (isliangdao == 1) {
				shuju.isliangdao [index] = true;
			} else {
				shuju.isliangdao [index] = false;
			}
			shuju.liangdaobyte [index] = isliangdao;
			// Daily tasks update only for index 0 with a positive hupai score.
			if (index == 0 && shuju.hupai [index] > 0) {
				DayTaskWWW.Self.updateTask (1, 2, 1);
				if (shuju.isliangdao [index] && !shuju.ishuangzhuang) {
					DayTaskWWW.Self.T23 ();
				}
			}
			
			long fenshu = msg.ReadInt64 ();
			shuju.defen [index] = fenshu;
			
			long yuhuo = msg.ReadInt64 ();
			
			byte baohusiteid = msg.ReadByte ();//包胡
			shuju.Baohuseat = baohusiteid;
			byte dianpaosite = msg.ReadByte ();
			
			// dianpao is set only when isdianpao is already true, this player has a nonzero
			// type2FenShu, and the site is below 3.
			if (shuju.isdianpao && type2FenShu != 0) {
				if (dianpaosite >= 0 && dianpaosite < 3) {
					shuju.dianpao = (byte)Desk.GetPlayerIndexBySiteId ((byte)dianpaosite);
				}
			}
			byte type2 = msg.ReadByte ();
			byte num3 = msg.ReadByte ();
			//扫杠个数
			for (int j = 0; j < num3; j++) {
				byte seat1 = msg.ReadByte ();
				//分给的人
				byte seat2 = msg.ReadByte ();
				//扫杠者
				byte fen = msg.ReadByte ();
				//分
				byte hupaidanwei = msg.ReadByte ();
				//胡的单位
			}
			
			byte num4 = msg.ReadByte ();
			//包杠的分
			
			long coin = Desk.Players[index].m_Coin0;//当前金额
			
			long smallmoney = Room.GetRoomTypeByRoomIndex (Room.currRoomInfo.roomIndex).LimitCoin [(int)Room.currRoomInfo.coinType].limitMin;//最小金额限制
			// isdafei is set when coin plus this round's defen drops below the room minimum: coin
			// 500 with defen -300 and limitMin 300 gives 200, which is flagged.
			long money = coin + shuju.defen[index];//当前总结果后的分数
			if (money < smallmoney) {
				shuju.isdafei [index] = true;
			}
		}
		GameRun.Self.G_Suanfen (shuju);
	}

	void DealMsg_4_60 (MessageDate msg)
	{
		byte RIgnoreCount = msg.ReadByte ();
		int dijing = msg.ReadInt32 ();
		int beilv = msg.ReadInt32 ();
		int layer = msg.ReadInt32 ();
		byte[] pailength = new byte[3];
		byte[] dealenth = new byte[3];
		msg.ReadDate (ref pailength);
		// The three per-site hand lengths are reordered into local index order, so dealenth[0] is
		// index 0's length.
		for (byte i = 0; i < 3; i++) {
			byte index = Desk.GetPlayerIndexBySiteId (i);
			dealenth [index] = pailength [i];
		}
		List<byte> selfHandler = new List<byte> ();
		byte pos = 0;
		byte pai, v;

		// This uses the same run-length pair decoding as DealMsg_4_49, for index 0's hand only.
		while (pos < dealenth [0]) {
			pai = msg.ReadByte ();
			v = msg.ReadByte ();
			for (int i = 0; i < v; i++) {
				selfHandler.Add (pai);
			}
			pos += v;
		}
			
		byte[] piao = new byte[4];
		msg.ReadDate (ref piao);
		byte pailength1 = msg.ReadByte ();
		byte seat = msg.ReadByte ();
		List<byte> pengPai = new List<byte> ();
		// Here seat is a count of following pengPai bytes.
		for (int i = 0; i < seat; i++) {
			pengPai.Add (msg.ReadByte ());
		}
		byte angananganglength = msg.ReadByte ();
		List<byte> alread = new List<byte> ();
		for (int i = 0; i < angananganglength; i++) {
			byte pai_1 = msg.ReadByte ();
			// Gang tiles that also appear in pengPai are left out of alread.
			if (!pengPai.Contains (pai_1)) {
				alread.Add (pai_1);
			}
		}
		byte huuserlength = msg.ReadByte ();
		List<byte[]> hupailist = new List<byte[]> ();
		for (int hulist = 0; hulist < huuserlength; hulist++) {
			// Each hu entry is a four-byte array.
			byte[] pthu = new byte[4];
			msg.ReadDate (ref pthu); 
			hupailist.Add (pthu);
		}
		
		byte huseat = msg.ReadByte ();
		byte huhuSeat = msg.ReadByte ();
		// The current seat is mapped to a local index; huseat and huhuSeat are passed as raw
		// values.
		byte mCurtSeat = Desk.GetPlayerIndexBySiteId (msg.ReadByte ());
		int countTime = msg.ReadInt32 ();
		byte lostCount = msg.ReadByte ();
		GameRun.Self.G_ReConnect (dealenth, selfHandler, huhuSeat, mCurtSeat, piao, countTime, dijing, hupailist, huseat, lostCount);
	}

	void DealMsg_4_100 (MessageDate msg)
	{
		byte type = msg.ReadByte ();
		// The type is stored on currDeskData first; only type 2 shows ShowGameOper(2), and only
		// when OnGameOver returns 0.
		GameRun.Self.currDeskData.rec4_100Cmd = type;
		if (type == 2) {
			if (MessageLogic.OnGameOver () == 0) {
				uiMainOper.Self.ShowGameOper (2);
			}
		}
	}
	
	void DealMsg_4_13 (MessageDate msg)
	{
	
		// The field order matches SendMsg_4_13: a leading byte (unused here), site ID, card count,
		// cards, then a final byte passed on as isbaby.
		byte baby = msg.ReadByte ();
		byte SiteId = msg.ReadByte ();
		byte cardNum = msg.ReadByte ();
		
		List<byte> cards = new List<byte> ();
		for (int i = 0; i < cardNum; i++) {
			cards.Add (msg.ReadByte ());
		}
		byte isbaby = msg.ReadByte ();
		byte index = Desk.GetPlayerIndexBySiteId (SiteId);
		GameRun.Self.G_LiangDao (index, cards, isbaby);
	}
	
	#endregion
}
