/*
 * Acts as the client's hub for a lobby-and-table card game. It connects first to a login ("hall")
 * server, then to a game server, builds binary protocol messages, and decodes server replies into
 * shared static state such as Desk, Room, GameMatchs and MyGameInfo. Everything runs through one
 * MonoBehaviour singleton. Awake and Start read platform settings and run a config check, then
 * locate stored or external credentials and log in. Socket callbacks only set flags; Update polls
 * those flags, pumps decoding, and raises the matching static events. Each DecodeMsg_x_y reads its
 * fields in wire order, updates state, may send follow-up requests, and then notifies listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using static ConstString;
using UnityEngine;

/// <summary>
/// Only one instance is expected: Awake stores it in the static instance field, and the static
/// methods use that field to start coroutines and reach per-connection fields such as KeepLiveCount
/// and GameIP. The static events fire from the decode path and game-flow helpers, so UI code can
/// subscribe without holding a reference to this component.
/// </summary>
public class MessageLogic : MonoBehaviour
{
    /// <summary>
    /// "__Internal" binds these externs to functions linked into the iOS app binary. On any
    /// platform where those symbols are absent, a call fails at runtime, so callers check the
    /// platform first, as chongzhi does.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "_iosIapManager")]
    private static extern void _iosIapManager(int uid, int usp, int money, int gameid);

    [DllImport("__Internal", EntryPoint = "_iosIapManagerByCoinType")]
    private static extern void _iosIapManagerByCoinType(int uid, int usp, int money, int gameid, int cointype);

    [DllImport("__Internal", EntryPoint = "_iosOpenURL")]
    public static extern void _iosOpenURL(string url);

    [DllImport("__Internal", EntryPoint = "_iosSavePictoPhoto")]
    public static extern void _iosSavePictoPhoto(string picname);

    [DllImport("__Internal", EntryPoint = "_iosOpenPhone")]
    public static extern void _iosOpenPhone(string funName, string arg, int size);

    [DllImport("__Internal", EntryPoint = "_iosGetChannel")]
    public static extern int _iosGetChannel();

    /// <summary>
    /// The events are static, so subscriptions survive scene loads together with this
    /// DontDestroyOnLoad object. Almost every raise site null-checks first, so an event with no
    /// subscribers is simply skipped.
    /// </summary>
    public static event Event_OnStart event_OnStart;

    public static event Event_OnUpdate event_OnUpdate;

    public static event Event_ConnectResult event_ConnectResult;

    public static event Event_Socket_Close event_Socket_Close;

    public static event Event_Function event_ClearGame;

    public static event Event_GetUserInfo_Finish event_GetUserInfo_Finish;

    public static event Event_Login event_Login;

    public static event Event_BeginLogin event_BeginLogin;

    public static event Event_LoginGame event_LoginGame;

    public static event Event_Player_Change event_DeskPlayerChangeInfo;

    public static event Event_Desk event_Desk;

    public static event Event_Chat event_Chat;

    public static event Event_MoreChat event_MoreChat;

    public static event Event_InputMoney event_InputMoney;

    public static event Event_DecodeMsg_2_2 event_DecodeMsg_2_2;

    public static event Event_DecodeMsg_2_30 event_DecodeMsg_2_30;

    public static event Event_DecodeMsg_2_10 event_DecodeMsg_2_10;

    public static event Event_DecodeMsg_2_11 event_DecodeMsg_2_11;

    public static event Event_DecodeMsg_2_13 event_DecodeMsg_2_13;

    public static event Event_DecodeMsg_2_20 event_DecodeMsg_2_20;

    public static event Event_DecodeMsg_2_31 event_DecodeMsg_2_31;

    public static event Event_DecodeMsg_2_23 event_DecodeMsg_2_23;

    public static event Event_DecodeMsg_2_50 event_DecodeMsg_2_50;

    public static event Event_DecodeMsg_2_60 event_DecodeMsg_2_60;

    public static event Event_DecodeMsg_2_74 event_DecodeMsg_2_74;

    public static event Event_DecodeMsg_2_75 event_DecodeMsg_2_75;

    public static event Event_DecodeMsg_2_76 event_DecodeMsg_2_76;

    public static event Event_DecodeMsg_2_77 event_DecodeMsg_2_77;

    public static event Event_DecodeMsg_2_80 event_DecodeMsg_2_80;

    public static event Event_DecodeMsg_3_7 event_DecodeMsg_3_7;

    public static event Event_DecodeMsg_3_8 event_DecodeMsg_3_8;

    public static event Event_DecodeMsg_3_11 event_DecodeMsg_3_11;

    public static event Event_void event_DecodeMsg_2_99;

    public static event Event_MessageArrivaled event_MessageArrivaled;

    public static event Event_MatchInfo event_AddMatinfo;

    public static event Event_Score event_Score;

    public static event Event_SetSound event_SetSound;

    public static event Event_ChangeDeskColor event_ChangeDeskColor;

    public static event Event_Prize event_Prize;

    public static event Event_GameState event_GameState;

    public static event Event_MatchState event_MatchState;

    public static event Event_Arg event_beginCheckconfig;

    public static event Event_Arg event_FinishCheckconfig;

    public static event Event_Arg event_BeginAutoReg;

    public static event Event_Arg event_EndAutoReg;

    public static event Event_KeyCode event_KeyCode;

    /// <summary>
    /// Exposes the leave-desk result code that DecodeMsg_3_1 stores when the server confirms
    /// leaving a desk with codes 2, 7, 8 or 9. It returns to 0 when a later sit-down succeeds.
    /// </summary>
    public static int G_SuanFenOverState
    {
        get => MessageLogic.SuanFenOverSend3_1;
    }

    /// <summary>
    /// Passes the arguments straight to the native purchase entry. chongzhi uses the coin-type
    /// variant instead.
    /// </summary>
    public static void GetIapManager(int uid, int usp, int money, int gameid)
    {
        MessageLogic._iosIapManager(uid, usp, money, gameid);
    }

    /// <summary>
    /// Awake runs before any Start, so the singleton and HallConfig.packageName are set before
    /// other components read them.
    /// </summary>
    private void Awake()
    {
        MessageLogic.instance = this;
        // Android-specific setup runs only for builds where HallConfig.IsUnity3dPack is false. The
        // package name read in this block selects the Java class used in the next block and in
        // ShUnity.
        if (Application.platform == RuntimePlatform.Android && !HallConfig.IsUnity3dPack)
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.galsania.utils.Utils"))
            {
                // If the Java utility class cannot be found, Awake returns at once. That also
                // skips the socket timeout, Luach_Android and the 30 fps frame-rate setting
                // further down.
                if (androidJavaClass.GetRawClass() == IntPtr.Zero)
                {
                    return;
                }
                try
                {
                    // Exceptions are swallowed. If the call throws, packageName keeps whatever
                    // value it had before.
                    HallConfig.packageName = androidJavaClass.CallStatic<string>("GetGameString", new object[0]);
                }
                catch (Exception)
                {
                }
            }
            // The class name comes from the package name read above, so this lookup depends on
            // that read having succeeded. A missing class also returns early from Awake.
            using (AndroidJavaClass androidJavaClass2 = new AndroidJavaClass(HallConfig.packageName))
            {
                if (androidJavaClass2.GetRawClass() == IntPtr.Zero)
                {
                    return;
                }
                try
                {
                    // The four reads share one try block. If an earlier call throws, the later
                    // settings are left unread and keep their defaults.
                    GameConfig.GameSp_Ex = androidJavaClass2.CallStatic<int>("GetGameSp_Ex", new object[0]);
                    GameConfig.ThirdAcccount = androidJavaClass2.CallStatic<int>("GetThirdAcccountState", new object[0]);
                    GameConfig.TalkingDate = androidJavaClass2.CallStatic<int>("GetTalkingDateValue", new object[0]);
                    GameConfig.GameChannel = androidJavaClass2.CallStatic<string>("getChannelId", new object[0]);
                    Debug.Log("GameConfig.TalkingDate =" + GameConfig.TalkingDate);
                }
                catch (Exception)
                {
                }
            }
        }
        // The editor flag is set only after the Android block, so it affects Start, ShUnity and
        // later code, not the checks above.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            HallConfig.IsUnity3dPack = true;
        }
        // Both branches set the connect timeout to 5000 ms.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            clientSocket.ConnectTimeOut = 5000;
        }
        else
        {
            clientSocket.ConnectTimeOut = 5000;
        }
        // Reads the package name again and then asks GameVerInterface for version info, again only
        // for Android builds without IsUnity3dPack.
        if (Application.platform == RuntimePlatform.Android && !HallConfig.IsUnity3dPack)
        {
            Luach_Android();
        }
        Application.targetFrameRate = 30;
    }

    public static MessageLogic getInstance()
    {
        return MessageLogic.instance;
    }

    /// <summary>
    /// Start performs setup in a fixed order. It resets the channel and config, wires MessageManage
    /// and Desk events to local handlers, raises event_OnStart, sets IsStart, and then begins the
    /// config check. The config check ends in ConfigCheckCallback, which leads to login.
    /// </summary>
    private void Start()
    {
        // Records the startup time so OnLogin can report how long reaching the hall took.
        this.AwakeTime = GameSDK.GetCurrTime();
        AndroidJNI.AttachCurrentThread();
        GameConfig.ConfigInit();
        // Desktop and web players get a synthetic channel number of GameId * 256 plus a platform
        // offset. For example, GameId 5 on a Windows player gives 5 * 256 + 13 = 1293. SendMsg_1_1
        // later parses this string as a short, so the product must stay within short range.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            GameConfig.GameChannel = (GameConfig.GameId * 256 + 13).ToString();
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer)
        {
            GameConfig.GameChannel = (GameConfig.GameId * 256 + 14).ToString();
        }
        DontDestroyOnLoad(base.gameObject);
        // These subscriptions feed all server traffic and desk changes through this object. They
        // are added once per Start with no matching removal.
        MessageManage.event_MessageArrivaled += this.OnDateArrivaled;
        MessageManage.event_Socket_Close += this.OnSocket_Close;
        Desk.event_Desk += this.OnDeskChange;
        Desk.event_DeskPlayerChangeInfo += MessageLogic.OnDeskPlayerChangeInfo;
        Desk.InitDeskPlayer();
        // Time_Server stays 0 until the server sends a time in DecodeMsg_1_1 or in the keep-alive
        // reply (command 100/1). Timer_Onsecond only advances it once it is positive.
        MessageLogic.Time_Server = 0;
        if (MessageLogic.event_OnStart != null)
        {
            MessageLogic.event_OnStart();
        }
        // IsStart is the gate that Ie_GetStartArg waits on. It is cleared again after start
        // arguments have been processed.
        MessageLogic.IsStart = true;
        this.OnStart();
        if (!HallConfig.IsUnity3dPack)
        {
            // ShUnity removes the native splash after half a second, except in the Windows editor.
            base.StartCoroutine(this.ShUnity());
        }
        // The config phases are signalled with (1, 0) before the check and (2, 0) after it,
        // through event_beginCheckconfig and event_FinishCheckconfig.
        if (MessageLogic.event_beginCheckconfig != null)
        {
            MessageLogic.event_beginCheckconfig(1, 0);
        }
        // On Android the check is delayed by 0.6 s through a coroutine. The early return keeps the
        // immediate call below from also running, so the check happens once per platform path.
        if (Application.platform == RuntimePlatform.Android)
        {
            base.StartCoroutine(this.DelayALlConfigCheck());
            return;
        }
        ConfigManage.ALlConfigCheck(new CheckConfigFinshCallBack(this.ConfigCheckCallback));
    }

    /// <summary>
    /// Waits 0.6 s and then runs the same config check that other platforms start directly from
    /// Start.
    /// </summary>
    private IEnumerator DelayALlConfigCheck()
    {
        yield return new WaitForSeconds(0.6f);
        ConfigManage.ALlConfigCheck(new CheckConfigFinshCallBack(this.ConfigCheckCallback));
        yield break;
    }

    /// <summary>
    /// Waits 0.5 s, then calls the static removeSplash method on the Java class named by
    /// HallConfig.packageName. Any exception is ignored, and a missing class just ends the
    /// coroutine.
    /// </summary>
    private IEnumerator ShUnity()
    {
        yield return new WaitForSeconds(0.5f);
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            using (AndroidJavaClass androidJavaClass = new AndroidJavaClass(HallConfig.packageName))
            {
                if (androidJavaClass.GetRawClass() == IntPtr.Zero)
                {
                    yield break;
                }
                try
                {
                    androidJavaClass.CallStatic("removeSplash", new object[0]);
                }
                catch (Exception)
                {
                }
            }
        }
        yield break;
    }

    /// <summary>
    /// Fills HallConfig.packageName from the Java utility class and then requests game version
    /// info. If the first call throws, GetGameVerInfo is skipped.
    /// </summary>
    private void Luach_Android()
    {
        using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.galsania.utils.Utils"))
        {
            if (androidJavaClass.GetRawClass() == IntPtr.Zero)
            {
                return;
            }
            try
            {
                HallConfig.packageName = androidJavaClass.CallStatic<string>("GetGameString", new object[0]);
                GameVerInterface.GetGameVerInfo();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// A result of 0 makes the code discard cached config info and rebuild GameConfig. Any other
    /// result keeps the current config. Either way the finish event fires, and start-argument
    /// handling begins.
    /// </summary>
    private void ConfigCheckCallback(int ret, object arg)
    {
        if (ret == 0)
        {
            ConfigManage.ClearConfigInfo();
            GameConfig.ConfigInit();
        }
        if (MessageLogic.event_FinishCheckconfig != null)
        {
            MessageLogic.event_FinishCheckconfig(2, 0);
        }
        base.StartCoroutine_Auto(this.Ie_GetStartArg());
    }

    /// <summary>
    /// Waits frame by frame until Start has set IsStart, so login cannot begin before Start has
    /// wired up the message handlers. It then resets IsStart, so a later config callback would wait
    /// for another Start.
    /// </summary>
    private IEnumerator Ie_GetStartArg()
    {
        while (!MessageLogic.IsStart)
        {
            yield return 1;
        }
        // The logo resource is downloaded only when GameSDK reports that the device is not a pad.
        if (!GameSDK.IsPad())
        {
            HallResHelper.DownLoadRes(GameConfig.LogoResPath, this, null);
        }
        this.GetStartArg();
        MessageLogic.IsStart = false;
        yield break;
    }

    /// <summary>
    /// Resets per-session connection state: the login state, server time, keep-alive counter, play
    /// count and game server address. It also stops the once-per-second timer. Static player info
    /// is cleared separately in ClearGloble.
    /// </summary>
    private void Clear()
    {
        MessageLogic.SpMyHeadURL = string.Empty;
        MessageLogic.m_LoginState = 0;
        MessageLogic.Time_Server = 0;
        this.KeepLiveCount = 0;
        MessageLogic.PlayGameNum = 0;
        for (int i = 0; i < this.GameIP.Length; i++)
        {
            this.GameIP[i] = 0;
        }
        this.GamePort = 0;
        base.CancelInvoke("Timer_Onsecond");
    }

    /// <summary>
    /// Clears this object's session fields and then every shared store: player info, message
    /// manager, matches, desk and room. Callers must close the socket first, as OnClearGameInfo
    /// does.
    /// </summary>
    private void ClearGloble()
    {
        this.Clear();
        MessageLogic.MyGameInfo.Clear();
        MessageManage.Clear();
        GameMatchs.Clear();
        Desk.Clear();
        Room.Clear();
    }

    /// <summary>
    /// The socket is closed before the state is wiped. CloseSocket sets isInitiativeClose, so
    /// Update does not report this as an unexpected disconnect. Listeners of event_ClearGame see
    /// already-cleared state.
    /// </summary>
    public void OnClearGameInfo()
    {
        MessageLogic.CloseSocket();
        this.ClearGloble();
        if (MessageLogic.event_ClearGame != null)
        {
            MessageLogic.event_ClearGame();
        }
    }

    /// <summary>
    /// Runs on the main thread each frame. It decodes pending messages, turns connect results
    /// stored by socket callbacks into EventConnectResult calls, detects a dropped connection, and
    /// then runs the per-frame hooks.
    /// </summary>
    private void Update()
    {
        // pre_Decode delivers queued messages through MessageManage.event_MessageArrivaled to
        // OnDateArrivaled. All decoding and event raising therefore happens from here.
        if (MessageManage.IsConnected)
        {
            MessageManage.pre_Decode();
        }
        // Result codes are 1 for connected and 2 for failed. The flag is reset to 0 after
        // handling, so each connect attempt is reported exactly once. The same scheme applies to
        // gamesocketresult with socket type 2.
        if (this.loginsocketresult > 0)
        {
            if (this.loginsocketresult == 1)
            {
                this.EventConnectResult(1, true);
            }
            else
            {
                this.EventConnectResult(1, false);
            }
            this.loginsocketresult = 0;
        }
        if (this.gamesocketresult > 0)
        {
            if (this.gamesocketresult == 1)
            {
                this.EventConnectResult(2, true);
            }
            else
            {
                this.EventConnectResult(2, false);
            }
            this.gamesocketresult = 0;
        }
        // A drop counts when a socket object exists, OnConnectResult last recorded a successful
        // connect (socketState 1), and MessageManage no longer reports a connection.
        if (MessageManage.Socket != null && MessageLogic.socketState == 1 && !MessageManage.IsConnected)
        {
            if (MessageLogic.event_Socket_Close != null && !MessageLogic.isInitiativeClose)
            {
                // Login state 3 means the game server login finished, so listeners get type 2
                // (game connection lost). Any earlier state reports type 1.
                if (MessageLogic.m_LoginState == 3)
                {
                    MessageLogic.event_Socket_Close(2);
                }
                else
                {
                    MessageLogic.event_Socket_Close(1);
                }
            }
            // Resetting socketState keeps the drop from being reported again on following frames.
            MessageLogic.socketState = 0;
        }
        if (MessageLogic.event_OnUpdate != null)
        {
            MessageLogic.event_OnUpdate();
        }
        this.OnUpdate();
        // On pads, Escape is forwarded as a key event and recorded as a user event for the local
        // player.
        if (GameSDK.IsPad() && Input.GetKeyDown(KeyCode.Escape))
        {
            MessageLogic.event_KeyCode(KeyCode.Escape);
            velnetraTalkingData.Self.SetUserEvent(UserWant.OtherBtn, Desk.Players[0], null, "KeyCode Escape");
        }
    }

    /// <summary>
    /// Overridable hooks for subclasses. OnStart runs after event_OnStart and after IsStart is set;
    /// OnUpdate runs after event_OnUpdate every frame.
    /// </summary>
    public virtual void OnStart()
    {
    }

    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// Runs once per second after a game login. Time_Server advances only after the server has
    /// supplied a positive time, and the maintenance tasks are keyed to its value. At 150, 150 % 50
    /// is 0, so matches are checked; at 120, only unused assets are unloaded; at 300, both run.
    /// While Time_Server is still 0, both tests pass on every tick.
    /// </summary>
    private void Timer_Onsecond()
    {
        if (MessageLogic.Time_Server > 0)
        {
            MessageLogic.Time_Server++;
        }
        if (MessageLogic.Time_Server % 50 == 0)
        {
            GameMatchs.CheckUpdate();
        }
        if (MessageLogic.Time_Server % 60 == 0)
        {
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// Relays Desk player changes to event_DeskPlayerChangeInfo only while connected. DecodeMsg_3_7
    /// also calls it directly with type 1.
    /// </summary>
    private static void OnDeskPlayerChangeInfo(Player p, int type)
    {
        if (!MessageManage.IsConnected)
        {
            return;
        }
        if (MessageLogic.event_DeskPlayerChangeInfo != null)
        {
            MessageLogic.event_DeskPlayerChangeInfo(p, type);
        }
    }

    /// <summary>
    /// Relays desk changes only while connected. DecodeMsg_3_1 calls it directly with type 1
    /// (seated), 4 (left), 5 (no desk assigned) and 100 (error with text).
    /// </summary>
    private void OnDeskChange(int type, string errDesc)
    {
        if (!MessageManage.IsConnected)
        {
            return;
        }
        if (MessageLogic.event_Desk != null)
        {
            MessageLogic.event_Desk(type, errDesc);
        }
    }

    /// <summary>
    /// Decoding runs before event_MessageArrivaled, so listeners of the raw message see Desk, Room
    /// and player state already updated.
    /// </summary>
    private void OnDateArrivaled(MessageDate msg)
    {
        this.DecodeGameMsg(msg);
        if (MessageLogic.event_MessageArrivaled != null)
        {
            MessageLogic.event_MessageArrivaled(msg);
        }
    }

    /// <summary>
    /// Handler for MessageManage's close event. It has an empty body, so disconnects are reported
    /// through the polling in Update instead.
    /// </summary>
    private void OnSocket_Close(int type)
    {
    }

    /// <summary>
    /// Handles the hall login result code from DecodeMsg_1_1. Codes 1 and 2 are success; 3 through
    /// 7 and 100 are failures with a message in desc.
    /// </summary>
    private void OnLogin(int ret, Player p, string desc)
    {
        // This test is true for every code except 1. Code 2 passes here but is overwritten by the
        // success branch just below, so the result is login state 2 for codes 1 and 2 and state
        // 100 for all others.
        if (ret != 1 || ret == 2)
        {
            MessageLogic.m_LoginState = 100;
        }
        if (ret == 1 || ret == 2)
        {
            MessageLogic.m_LoginState = 2;
            MessageLogic.MyGameInfo.nick = p.Nick;
            MessageLogic.MyGameInfo.token = p.Token;
            MessageLogic.MyGameInfo.uid = p.Uid;
            MessageLogic.MyGameInfo.head = p.HeadImgName;
            MessageLogic.MyGameInfo.IsLogin = true;
            MessageLogic.MyGameInfo.sp = p.sp;
            // Credentials are saved only for uids above 10000. IsTryPlayer, by contrast, treats
            // uids up to 100000 as trial accounts.
            if (MessageLogic.MyGameInfo.uid > 10000)
            {
                GameSDK.SavePlayerInfo(GameConfig.GameId, MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd, MessageLogic.MyGameInfo.sp);
            }
            // The token and uid stored here are used by MessageManage for later message heads,
            // including the game-server login.
            MessageManage.SetMessageToken(p.Token);
            MessageManage.SetMessageUid(p.Uid);
            // The hall socket is closed on purpose before the game-server connect. Because
            // isInitiativeClose is set, Update does not raise event_Socket_Close for it.
            MessageLogic.CloseSocket();
        }
        else if (ret == 3)
        {
            // For code 3, when IsKick is set, the client sends 1/2 with value 1 over the
            // still-open hall connection instead of closing it. DecodeMsg_1_2 later handles the
            // server's reply.
            if (MessageLogic.IsKick)
            {
                MessageLogic.SendMsg_1_2();
            }
            else
            {
                MessageLogic.CloseSocket();
            }
        }
        else if (ret == 4)
        {
            // Code 4 closes the socket and retries the hall login after 1 second. The state is
            // already 100 at this point, so Login_server_sp will accept the retry.
            MessageLogic.CloseSocket();
            MessageLogic.Start_SendReLogin(1f);
        }
        else if (ret == 5 || ret == 6)
        {
            MessageLogic.CloseSocket();
        }
        else if (ret == 7)
        {
            MessageLogic.CloseSocket();
        }
        else if (ret == 100)
        {
            MessageLogic.CloseSocket();
        }
        // event_Login fires after the login state and MyGameInfo are updated, but before the
        // game-server connect starts.
        if (MessageLogic.event_Login != null)
        {
            MessageLogic.event_Login(ret, p, desc);
        }
        if (ret == 1 || ret == 2)
        {
            // After a successful hall login, the game-server connect starts on the next frame
            // through Load_Level, using the address and port decoded in DecodeMsg_1_1.
            this.LoadGameScreen();
            velnetraTalkingData.Self.SetUserAccount(MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.sp.ToString());
            velnetraTalkingData.Self.SetUserEvent(UserWant.Login, p, null, "login hall ok costTime " + (GameSDK.GetCurrTime() - this.AwakeTime));
            return;
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Login, null, null, "login hall " + ret);
    }

    /// <summary>
    /// Relays where credentials came from and what they are. GetStartArg passes 2 for locally
    /// stored credentials, and WebLogin_Callback passes 1 for success or 0 for failure.
    /// </summary>
    private void OnGetUserInfo_Finish(int Result, string userid, string pwd, string nick, int sp)
    {
        if (MessageLogic.event_GetUserInfo_Finish != null)
        {
            MessageLogic.event_GetUserInfo_Finish(Result, userid, pwd, nick, sp);
        }
    }

    /// <summary>
    /// Handles the game-server login result from DecodeMsg_2_1. Listeners are notified before the
    /// state changes here, so during event_LoginGame the login state is still 2.
    /// </summary>
    private void OnLoginGame(int ret, Player logMyinfo)
    {
        if (MessageLogic.event_LoginGame != null)
        {
            MessageLogic.event_LoginGame(ret, logMyinfo);
        }
        if (ret != 1)
        {
            MessageLogic.m_LoginState = 100;
            velnetraTalkingData.Self.SetUserEvent(UserWant.Login, null, null, "login game " + ret);
        }
        if (ret == 1)
        {
            // The account list is saved only for uids above 10000, matching the threshold used in
            // OnLogin.
            if (MessageLogic.MyGameInfo.uid > 10000)
            {
                Account.SaveAccountList(GameConfig.AccountDataPath, MessageLogic.AccountList, MessageLogic.MyGameInfo);
            }
            // State 3 marks a completed game login. Update uses it to choose close type 2, and
            // logMyinfo.LoginState is set to 2 on the player object.
            MessageLogic.m_LoginState = 3;
            logMyinfo.LoginState = 2;
            MessageLogic.SendMsg_KeepLive();
            // The per-second timer is started once. Clear cancels it, so a later login after a
            // reset starts it again.
            if (!base.IsInvoking("Timer_Onsecond"))
            {
                base.InvokeRepeating("Timer_Onsecond", 0f, 1f);
            }
            // Initial data requests follow a successful game login: rescue info, phone binding,
            // the room list, match lists for match types 2, 3 and 4, applied matches, bag, tasks,
            // own player info and achievements. The replies arrive as the matching DecodeMsg_2_x
            // or 3_5 calls.
            MessageLogic.SendMsg_2_33(1);
            MessageLogic.SendMsg_2_32(1);
            MessageLogic.SendMsg_2_10();
            for (byte b = 2; b < 5; b += 1)
            {
                MessageLogic.SendMsg_2_20(b);
            }
            MessageLogic.SendMsg_2_24();
            MessageLogic.SendMsg_2_72(1);
            MessageLogic.SendMsg_2_80(1);
            // SendMsg_KeepLive was just called directly, and InvokeRepeating with zero delay sends
            // again at once. After that, a keep-alive goes out every 15 seconds.
            this.KeepLive();
            MessageLogic.SendMsg_3_5(1);
            MessageLogic.SendMsg_2_60(1, 0, 0);
            velnetraTalkingData.Self.SetUserEvent(UserWant.Login, logMyinfo, null, "login game ok");
        }
    }

    /// <summary>
    /// Static relays that let game code trigger UI-wide events (score display, desk colour, sound)
    /// without holding a reference to this component.
    /// </summary>
    public static void OnShowScore(bool boo)
    {
        if (MessageLogic.event_Score != null)
        {
            MessageLogic.event_Score(boo);
        }
    }

    public static void OnChangeDeskColor(byte type, int index)
    {
        if (MessageLogic.event_ChangeDeskColor != null)
        {
            MessageLogic.event_ChangeDeskColor(type, index);
        }
    }

    public static void OnGameSoundSet(int type, bool On_Off, float value)
    {
        if (MessageLogic.event_SetSound != null)
        {
            MessageLogic.event_SetSound(type, On_Off, value);
        }
    }

    /// <summary>
    /// Defers the game-server connect to a coroutine, so it starts after OnLogin and its event
    /// handlers have returned.
    /// </summary>
    private void LoadGameScreen()
    {
        base.StartCoroutine(this.Load_Level());
    }

    /// <summary>
    /// Converts the two integer addresses received in DecodeMsg_1_1 into strings with
    /// GameZXMath.IP2String. It then passes both to the async connect, which tries them under
    /// socket index 2.
    /// </summary>
    private IEnumerator Load_Level()
    {
        yield return 1;
        string[] array = new string[this.GameIP.Length];
        for (int i = 0; i < this.GameIP.Length; i++)
        {
            array[i] = GameZXMath.IP2String(this.GameIP[i]);
        }
        MessageLogic.instance.AysncLoginGame(array, this.GamePort);
        yield break;
    }

    /// <summary>
    /// Closes the socket on quit, with isInitiativeClose set so no disconnect event is raised.
    /// </summary>
    private void OnApplicationQuit()
    {
        MessageLogic.CloseSocket();
    }

    /// <summary>
    /// Marks the local player as in a game (state 30) and clears the scoring flag, then raises game
    /// state 1. It always returns 0.
    /// </summary>
    public static int OnGameStart()
    {
        MessageLogic.IsInSuanFen = false;
        MessageLogic.IsInGameing = true;
        Desk.Players[0].State = 30;
        if (MessageLogic.event_GameState != null)
        {
            MessageLogic.event_GameState(1);
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], Room.GetCurrRoomType(), "game begin");
        return 0;
    }

    /// <summary>
    /// Runs when a hand reaches scoring. It counts played games for the prize cycle, moves the
    /// local player back to state 10, and asks for fresh player info and achievements. With
    /// Cost_PlayGame 3, the prize event fires with counts 1, 2 and 3, and the count then returns to
    /// 0. If Cost_PlayGame is 0 or less, no prize event fires and the count is not reset here.
    /// </summary>
    public static int OnGameSuanFen()
    {
        MessageLogic.IsInSuanFen = true;
        MessageLogic.PlayGameNum++;
        Desk.Players[0].IsReConnect = false;
        if (GameConfig.Cost_PlayGame > 0 && MessageLogic.event_Prize != null)
        {
            MessageLogic.event_Prize(2, MessageLogic.PlayGameNum);
        }
        Desk.Players[0].State = 10;
        MessageLogic.SendMsg_3_3(Desk.Players[0].Uid);
        MessageLogic.SendMsg_2_60(1, 0, 0);
        if (MessageLogic.event_GameState != null)
        {
            MessageLogic.event_GameState(2);
        }
        if (MessageLogic.PlayGameNum == GameConfig.Cost_PlayGame)
        {
            MessageLogic.PlayGameNum = 0;
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], Room.GetCurrRoomType(), "game suanfen");
        return 0;
    }

    /// <summary>
    /// Ends the game. For match types below 3, if the local player can no longer play in the
    /// current room, it leaves the desk (if seated) and the room and returns 1 without raising game
    /// state 3. Otherwise it raises state 3 and returns 0.
    /// </summary>
    public static int OnGameOver()
    {
        MessageLogic.IsInGameing = false;
        Desk.Players[0].IsReConnect = false;
        if (Room.currRoomInfo.matchType < 3)
        {
            RoomType currRoomType = Room.GetCurrRoomType();
            if (!Room.checkCanPlayGame(Desk.Players[0], currRoomType))
            {
                if (Desk.Deskid > 0)
                {
                    MessageLogic.SendMsg_3_1(2, Desk.Deskid, 0);
                }
                MessageLogic.SendMsg_2_11(2, currRoomType.RoomIndex, currRoomType.RoomId, 0, 0, 0);
                return 1;
            }
        }
        if (MessageLogic.event_GameState != null)
        {
            MessageLogic.event_GameState(3);
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], Room.GetCurrRoomType(), "game over");
        return 0;
    }

    /// <summary>
    /// Same as OnGameOver but without the room eligibility check or the user event. It always
    /// raises game state 3.
    /// </summary>
    public static int OnGameOver_NoTick()
    {
        MessageLogic.IsInGameing = false;
        Desk.Players[0].IsReConnect = false;
        if (MessageLogic.event_GameState != null)
        {
            MessageLogic.event_GameState(3);
        }
        return 0;
    }

    /// <summary>
    /// Clears both the scoring and in-game flags and raises game state 4. Unlike OnGameSuanFen, it
    /// sends nothing to the server.
    /// </summary>
    public static void OnSuanFenOver()
    {
        Desk.Players[0].IsReConnect = false;
        MessageLogic.IsInSuanFen = false;
        MessageLogic.IsInGameing = false;
        if (MessageLogic.event_GameState != null)
        {
            MessageLogic.event_GameState(4);
        }
    }

    /// <summary>
    /// Relays a match info object to event_AddMatinfo listeners.
    /// </summary>
    private void OnAddMatinfo(GameMatchInfo match)
    {
        if (MessageLogic.event_AddMatinfo != null)
        {
            MessageLogic.event_AddMatinfo(match);
        }
    }

    /// <summary>
    /// Tries each address in turn, synchronously, under socket index 1, and stops at the first
    /// successful connect. i is advanced before the try, so an exception still moves on to the next
    /// address. With a connection, it sends the game login message 2/1 built from MyGameInfo.
    /// </summary>
    public void LoginGame(string[] ip, int sport)
    {
        bool flag = false;
        int i = 0;
        int num = ip.Length;
        while (i < num)
        {
            MessageManage.SetNewConnect(ip[i], sport, 1);
            i++;
            try
            {
                flag = MessageManage.ConnectServer();
                if (flag)
                {
                    break;
                }
            }
            catch (Exception)
            {
            }
        }
        if (MessageLogic.event_ConnectResult != null)
        {
            MessageLogic.event_ConnectResult(flag, 2);
        }
        if (flag)
        {
            MessageLogic.SendMsg_2_1(MessageLogic.MyGameInfo.token, MessageLogic.MyGameInfo.uid, MessageLogic.MyGameInfo.sp, GameConfig.GameId, MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd);
        }
    }

    /// <summary>
    /// Non-blocking variant used after hall login. The result comes back through LoginGameCallback
    /// under socket index 2.
    /// </summary>
    public void AysncLoginGame(string[] ip, int sport)
    {
        MessageManage.AsyncConnectLoginServer(ip, null, sport, 2, new CallBack_Socket_ConnectResult(MessageLogic.LoginGameCallback));
    }

    /// <summary>
    /// Forwards the socket's own index, so OnConnectResult can tell a hall connection (1) from a
    /// game connection (2).
    /// </summary>
    private static void LoginGameCallback(clientSocket socket, bool connect)
    {
        MessageLogic.OnConnectResult(socket.MyIndex, connect);
    }

    /// <summary>
    /// Both entry points pass the password through unchanged. SendMsg_1_1 decides whether to hash
    /// it: a 32-character password is taken as already hashed.
    /// </summary>
    public static int Login_server(string id, string pw)
    {
        return MessageLogic.Login_server_sp(id, pw, string.Empty, GameConfig.GameCurrSP);
    }

    public static int Login_server_md5(string id, string pw)
    {
        return MessageLogic.Login_server_sp(id, pw, string.Empty, GameConfig.GameCurrSP);
    }

    /// <summary>
    /// Starts a hall login only when idle (state 0) or after a failure (state 100); otherwise it
    /// returns -2. It returns 0 once the login coroutine has started, before any connect result is
    /// known.
    /// </summary>
    public static int Login_server_sp(string id, string pw, string nick, int sp)
    {
        if (MessageLogic.m_LoginState != 0 && MessageLogic.m_LoginState != 100)
        {
            return -2;
        }
        if (MessageLogic.event_BeginLogin != null)
        {
            MessageLogic.event_BeginLogin();
        }
        MessageLogic.m_LoginState = 1;
        MessageLogic.instance.StartCoroutine(MessageLogic.IE_AsyncLogin_server_sp(id, pw, nick, sp));
        return 0;
    }

    /// <summary>
    /// Blocking variant that connects and sends the login within one coroutine step.
    /// Login_server_sp starts the async variant instead.
    /// </summary>
    private static IEnumerator IE_Login_server_sp(string id, string pw, string nick, int sp)
    {
        yield return 10;
        bool flag = MessageLogic.connectLoginServer();
        if (MessageLogic.event_ConnectResult != null)
        {
            MessageLogic.event_ConnectResult(flag, 1);
        }
        if (!flag)
        {
            MessageLogic.m_LoginState = 100;
        }
        if (flag)
        {
            MessageLogic.MyGameInfo.userid = id;
            MessageLogic.MyGameInfo.pwd = pw;
            MessageLogic.MyGameInfo.sp = sp;
            MessageLogic.MyGameInfo.nick = nick;
            MessageLogic.m_LoginState = 1;
            MessageLogic.SendMsg_1_1(id, pw, nick, sp, GameConfig.GameId, GameConfig.VersionId, (byte)Application.platform);
        }
        yield break;
    }

    /// <summary>
    /// Stores the credentials first, so EventConnectResult can build the 1/1 message from
    /// MyGameInfo when the async connect succeeds.
    /// </summary>
    private static IEnumerator IE_AsyncLogin_server_sp(string id, string pw, string nick, int sp)
    {
        MessageLogic.MyGameInfo.userid = id;
        MessageLogic.MyGameInfo.pwd = pw;
        MessageLogic.MyGameInfo.sp = sp;
        MessageLogic.MyGameInfo.nick = nick;
        MessageLogic.m_LoginState = 1;
        // Yielding an int waits one frame in Unity. The value 10 is not a frame or time count.
        yield return 10;
        MessageLogic.AsyncconnectLoginServer(1, new CallBack_Socket_ConnectResult(MessageLogic.LoginConnectCallBack));
        yield break;
    }

    /// <summary>
    /// Same as the coroutine but connects immediately, without waiting a frame.
    /// </summary>
    private static void ConnectAsyncLogin_server_sp(string id, string pw, string nick, int sp)
    {
        MessageLogic.MyGameInfo.userid = id;
        MessageLogic.MyGameInfo.pwd = pw;
        MessageLogic.MyGameInfo.sp = sp;
        MessageLogic.MyGameInfo.nick = nick;
        MessageLogic.m_LoginState = 1;
        MessageLogic.AsyncconnectLoginServer(1, new CallBack_Socket_ConnectResult(MessageLogic.LoginConnectCallBack));
    }

    /// <summary>
    /// Passes the socket's index on to OnConnectResult, where it is recorded in a flag for Update.
    /// </summary>
    private static void LoginConnectCallBack(clientSocket socket, bool connect)
    {
        MessageLogic.OnConnectResult(socket.MyIndex, connect);
    }

    /// <summary>
    /// Called from Update once per connect result. For the hall socket (1), a success sends the 1/1
    /// login and a failure sets state 100. For the game socket (2), a success sends 2/1, which
    /// itself requires login state 2.
    /// </summary>
    private void EventConnectResult(int socktype, bool connect)
    {
        if (socktype == 1)
        {
            if (MessageLogic.event_ConnectResult != null)
            {
                MessageLogic.event_ConnectResult(connect, 1);
            }
            if (!connect)
            {
                MessageLogic.m_LoginState = 100;
            }
            if (connect)
            {
                MessageLogic.SendMsg_1_1(MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd, MessageLogic.MyGameInfo.nick, MessageLogic.MyGameInfo.sp, GameConfig.GameId, GameConfig.VersionId, (byte)Application.platform);
                return;
            }
        }
        else if (socktype == 2)
        {
            if (MessageLogic.event_ConnectResult != null)
            {
                MessageLogic.event_ConnectResult(connect, 2);
            }
            if (connect)
            {
                MessageLogic.SendMsg_2_1(MessageLogic.MyGameInfo.token, MessageLogic.MyGameInfo.uid, MessageLogic.MyGameInfo.sp, GameConfig.GameId, MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd);
            }
        }
    }

    /// <summary>
    /// Only records the outcome. socketState feeds Update's drop detection, and the per-socket
    /// flags are turned into events on the next Update.
    /// </summary>
    private static void OnConnectResult(int socktype, bool connect)
    {
        if (connect)
        {
            MessageLogic.socketState = 1;
        }
        else
        {
            MessageLogic.socketState = 0;
        }
        // Clearing isInitiativeClose here means that a later drop of the new connection is
        // reported as unexpected.
        MessageLogic.isInitiativeClose = false;
        if (socktype == 1)
        {
            if (connect)
            {
                MessageLogic.instance.loginsocketresult = 1;
                return;
            }
            MessageLogic.instance.loginsocketresult = 2;
            return;
        }
        else if (socktype == 2)
        {
            if (connect)
            {
                MessageLogic.instance.gamesocketresult = 1;
                return;
            }
            MessageLogic.instance.gamesocketresult = 2;
        }
    }

    /// <summary>
    /// Connects to the configured hall address, with a backup address, on port 4002.
    /// </summary>
    private static bool connectLoginServer()
    {
        return MessageManage.connectLoginServer(GameConfig.LoginIP, GameConfig.LoginIPBak, 4002);
    }

    /// <summary>
    /// Async form of the hall connect. The callback receives the socket whose MyIndex equals
    /// socketindex.
    /// </summary>
    private static void AsyncconnectLoginServer(int socketindex, CallBack_Socket_ConnectResult result)
    {
        MessageManage.AsyncConnectLoginServer(GameConfig.LoginIP, GameConfig.LoginIPBak, 4002, socketindex, result);
    }

    /// <summary>
    /// Sends a room enter or leave request through SendMsg_2_11 and returns 0 whatever the send
    /// result.
    /// </summary>
    public static int applyEnterRoom(byte opt, int roomIndex, int roomID, byte ismatch)
    {
        MessageLogic.SendMsg_2_11(opt, roomIndex, roomID, ismatch, 0, 0);
        return 0;
    }

    /// <summary>
    /// Captures the credentials from MyGameInfo at call time and logs in again after t seconds.
    /// DecodeMsg_1_2 uses the server-supplied delay here.
    /// </summary>
    public static void Start_SendReLogin(float t)
    {
        MessageLogic.instance.StartCoroutine(MessageLogic.instance.DelaySendReLogin(MessageLogic.MyGameInfo.userid, MessageLogic.MyGameInfo.pwd, MessageLogic.MyGameInfo.nick, MessageLogic.MyGameInfo.sp, t));
    }

    /// <summary>
    /// The retry goes through Login_server_sp, so it is silently dropped if another login has moved
    /// the state away from 0 or 100 in the meantime.
    /// </summary>
    private IEnumerator DelaySendReLogin(string id, string pw, string nick, int sp, float delTime)
    {
        yield return new WaitForSeconds(delTime);
        MessageLogic.Login_server_sp(id, pw, nick, sp);
        yield break;
    }

    private void SendKeepLive()
    {
        MessageLogic.SendMsg_KeepLive();
    }

    /// <summary>
    /// Starts the 15-second keep-alive only if it is not already running, so repeated game logins
    /// do not stack timers.
    /// </summary>
    private void KeepLive()
    {
        if (!base.IsInvoking("SendKeepLive"))
        {
            base.InvokeRepeating("SendKeepLive", 0f, 15f);
        }
    }

    /// <summary>
    /// Prefixes url with one of the configured base URLs chosen at random. For example, with 3 base
    /// URLs and a random value of 50, 50 % 3 is 2, so the third base URL is used. Every call of
    /// Download reports 0, so callers judge success from the WWW object they receive.
    /// </summary>
    public static void WWWLoadRes(string url, object savedate, Event_WWW_LoadFinish evt)
    {
        string[] url_TopHead = GameConfig.URLSP_Head;
        int num = UnityEngine.Random.Range(0, 100) % url_TopHead.Length;
        url = url_TopHead[num] + url;
        MessageLogic.instance.StartCoroutine(MessageLogic.instance.Download(url, savedate, evt));
    }

    private IEnumerator Download(string url, object savedate, Event_WWW_LoadFinish evt)
    {
        int ret = 0;
        WWW www = new WWW(url);
        yield return www;
        if (evt != null)
        {
            evt(ret, savedate, www);
        }
        yield break;
    }

    /// <summary>
    /// Marks the close as intended before closing, so Update's drop detection stays silent.
    /// socketState 0 also stops the check outright.
    /// </summary>
    public static void CloseSocket()
    {
        MessageLogic.socketState = 0;
        MessageLogic.isInitiativeClose = true;
        MessageManage.CloseSocket();
    }

    /// <summary>
    /// Looks for credentials in order: external source, then the shared account file, then local
    /// storage. On web players it asks the page instead, and the result arrives later in
    /// WebLogin_Callback. Found credentials lead to a hall login unless Test_ShowLogin is set; none
    /// lead to automatic registration.
    /// </summary>
    private void GetStartArg()
    {
        bool flag = false;
        if (GameSDK.IsWebPlayer())
        {
            Application.ExternalCall("Getuinfo", new object[]
            {
                base.gameObject.name,
                "WebLogin_Callback"
            });
            return;
        }
        string userid = string.Empty;
        string pwd = string.Empty;
        string nick = string.Empty;
        int num = 0;
        int gameid = GameConfig.GameId;
        int num2 = 0;
        // gameid starts as the configured game and is passed by reference into the lookups, which
        // may change it; this method does not use the result afterwards.
        flag = this.GetUserInfo_FromExternal(ref userid, ref pwd, ref nick, ref num, ref gameid);
        if (!flag)
        {
            if (!GameSDK.IsWebPlayer() && !flag)
            {
                flag = Account.GetUserInfoFromPubpath_Local(GameConfig.AccountDataPath, ref MessageLogic.AccountList, ref userid, ref pwd, ref nick, ref num, ref gameid);
            }
            if (!flag)
            {
                flag = this.GetUserInfoFrom_Local(ref userid, ref pwd, ref nick, ref num);
            }
            if (flag)
            {
                num2 = 2;
            }
        }
        else
        {
            num2 = 1;
        }
        // num2 is 1 for external credentials and 2 for stored ones. Only stored credentials raise
        // event_GetUserInfo_Finish here.
        if (num2 == 2)
        {
            this.OnGetUserInfo_Finish(num2, userid, pwd, nick, num);
        }
        if (flag)
        {
            // With Test_ShowLogin set, found credentials are not used for an automatic login, and
            // the method just returns without acting.
            if (!GameConfig.Test_ShowLogin)
            {
                MessageLogic.Login_server_sp(userid, pwd, nick, num);
                return;
            }
        }
        else
        {
            if (MessageLogic.event_BeginAutoReg != null)
            {
                MessageLogic.event_BeginAutoReg(0, 0);
            }
            // No stored account: listeners get event_BeginAutoReg(0, 0), and registration result
            // handling continues in autoRegestCallback.
            Regest.Auto_Regest(this, new RegistResult(this.autoRegestCallback));
        }
    }

    /// <summary>
    /// Result 0 means the registration succeeded: it logs in with the new account and an empty
    /// nick. Any other result only records a failure event. event_EndAutoReg fires in both cases.
    /// </summary>
    private void autoRegestCallback(Reg_Type regtype, int result, string userid, string pwd, int sp, string desc)
    {
        if (MessageLogic.event_EndAutoReg != null)
        {
            MessageLogic.event_EndAutoReg(result, 0);
        }
        if (result == 0)
        {
            MessageLogic.Login_server_sp(userid, pwd, string.Empty, sp);
            velnetraTalkingData.Self.SetUserEvent(UserWant.Regist, null, null, "Regist ok");
            return;
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Regist, null, null, "Regist err");
    }

    private bool GetUserInfo_FromExternal(ref string userid, ref string pwd, ref string nick, ref int sp, ref int gameid)
    {
        return Account.GetUserInfo_FromExternal(ref userid, ref pwd, ref nick, ref sp, ref gameid);
    }

    /// <summary>
    /// Handles the page's reply to Getuinfo: a newline-separated list. With exactly 5 fields, the
    /// first is the userid, the second the nick, the third a numeric sp and the fifth a head image
    /// URL; the fourth is ignored. Any other field count falls back to locally stored credentials.
    /// </summary>
    private void WebLogin_Callback(string msg)
    {
        string userid = string.Empty;
        string text = string.Empty;
        string nick = string.Empty;
        int num = 0;
        int num2 = 0;
        string[] array = msg.Split(new char[]
        {
            '\n'
        });
        if (array.Length == 5)
        {
            userid = array[0];
            nick = array[1];
            // int.Parse throws on a non-numeric third field, and the exception escapes this
            // callback.
            num = int.Parse(array[2]);
            MessageLogic.SpMyHeadURL = array[4];
            // With sp 0, the nick field doubles as the password and the nick sent is empty.
            // Otherwise the userid is padded with zeros to 6 characters and sp is appended: userid
            // "abc" with sp 7 gives password "abc0007" and nick "7" followed by the original nick.
            if (num == 0)
            {
                text = nick;
                nick = string.Empty;
            }
            else
            {
                text = userid;
                while (text.Length < 6)
                {
                    text += "0";
                }
                text += num.ToString();
                nick = num.ToString() + nick;
            }
            num2 = 1;
        }
        else
        {
            bool userInfoFrom_Local = this.GetUserInfoFrom_Local(ref userid, ref text, ref nick, ref num);
            if (userInfoFrom_Local)
            {
                num2 = 1;
            }
        }
        // num2 1 means credentials were found, so listeners are told and the hall login starts.
        // With 0, listeners learn of the failure and no login is attempted.
        this.OnGetUserInfo_Finish(num2, userid, text, nick, num);
        if (num2 == 1)
        {
            MessageLogic.Login_server_sp(userid, text, nick, num);
        }
    }

    private bool GetUserInfoFrom_Local(ref string userid, ref string pwd, ref string nick, ref int sp)
    {
        return Account.GetUserInfoFrom_Local(ref userid, ref pwd, ref nick, ref sp);
    }

    /// <summary>
    /// Fills the references with credentials using the same lookup order as GetStartArg, but never
    /// logs in. On web players it only sends the page request and returns false, since the answer
    /// arrives asynchronously.
    /// </summary>
    public bool GetAccountInfo_Local(ref string userid, ref string pwd, ref string nick, ref int sp)
    {
        bool flag = false;
        if (GameSDK.IsWebPlayer())
        {
            Application.ExternalCall("Getuinfo", new object[]
            {
                base.gameObject.name,
                "WebLogin_Callback"
            });
        }
        else
        {
            int gameid = GameConfig.GameId;
            flag = this.GetUserInfo_FromExternal(ref userid, ref pwd, ref nick, ref sp, ref gameid);
            if (!flag)
            {
                flag = Account.GetUserInfoFromPubpath_Local(GameConfig.AccountDataPath, ref MessageLogic.AccountList, ref userid, ref pwd, ref nick, ref sp, ref gameid);
            }
            if (!flag)
            {
                flag = this.GetUserInfoFrom_Local(ref userid, ref pwd, ref nick, ref sp);
            }
        }
        return flag;
    }

    /// <summary>
    /// Dispatches on command and sub-command. Unknown pairs are ignored and return 0. The return
    /// value comes from the chosen decoder, but only 1/1 returns anything other than 0: it returns
    /// the hall login result code.
    /// </summary>
    private int DecodeGameMsg(MessageDate Msg)
    {
        int result = 0;
        int messageCmd = (int)Msg.MessageCmd;
        switch (messageCmd)
        {
            case 1:
                switch (Msg.MessageSCmd)
                {
                    case 1:
                        result = this.DecodeMsg_1_1(Msg);
                        break;
                    case 2:
                        this.DecodeMsg_1_2(Msg);
                        break;
                }
                break;
            case 2:
                switch (Msg.MessageSCmd)
                {
                    case 1:
                        result = this.DecodeMsg_2_1(Msg);
                        break;
                    case 2:
                        result = this.DecodeMsg_2_2(Msg);
                        break;
                    case 10:
                        result = this.DecodeMsg_2_10(Msg);
                        break;
                    case 11:
                        result = this.DecodeMsg_2_11(Msg);
                        break;
                    case 12:
                        result = this.DecodeMsg_2_12(Msg);
                        break;
                    case 13:
                        result = this.DecodeMsg_2_13(Msg);
                        break;
                    case 14:
                        result = this.DecodeMsg_2_14(Msg);
                        break;
                    case 20:
                        result = this.DecodeMsg_2_20(Msg);
                        break;
                    case 21:
                        result = this.DecodeMsg_2_21(Msg);
                        break;
                    case 22:
                        result = this.DecodeMsg_2_22(Msg);
                        break;
                    case 23:
                        result = this.DecodeMsg_2_23(Msg);
                        break;
                    case 24:
                        result = this.DecodeMsg_2_24(Msg);
                        break;
                    case 25:
                        result = this.DecodeMsg_2_25(Msg);
                        break;
                    case 26:
                        result = this.DecodeMsg_2_26(Msg);
                        break;
                    case 30:
                        result = this.DecodeMsg_2_30(Msg);
                        break;
                    case 31:
                        result = this.DecodeMsg_2_31(Msg);
                        break;
                    case 32:
                        result = this.DecodeMsg_2_32(Msg);
                        break;
                    case 33:
                        result = this.DecodeMsg_2_33(Msg);
                        break;
                    case 50:
                        result = this.DecodeMsg_2_50(Msg);
                        break;
                    case 60:
                        result = this.DecodeMsg_2_60(Msg);
                        break;
                    case 72:
                        result = this.DecodeMsg_2_72(Msg);
                        break;
                    case 73:
                        result = this.DecodeMsg_2_73(Msg);
                        break;
                    case 74:
                        result = this.DecodeMsg_2_74(Msg);
                        break;
                    case 75:
                        result = this.DecodeMsg_2_75(Msg);
                        break;
                    case 76:
                        result = this.DecodeMsg_2_76(Msg);
                        break;
                    case 77:
                        result = this.DecodeMsg_2_77(Msg);
                        break;
                    case 80:
                        result = this.DecodeMsg_2_80(Msg);
                        break;
                    case 99:
                        result = this.DecodeMsg_2_99(Msg);
                        break;
                }
                break;
            case 3:
                switch (Msg.MessageSCmd)
                {
                    case 1:
                        result = this.DecodeMsg_3_1(Msg);
                        break;
                    case 3:
                        result = this.DecodeMsg_3_3(Msg);
                        break;
                    case 5:
                        result = this.DecodeMsg_3_5(Msg);
                        break;
                    case 6:
                        result = this.DecodeMsg_3_6(Msg);
                        break;
                    case 7:
                        result = this.DecodeMsg_3_7(Msg);
                        break;
                    case 8:
                        result = this.DecodeMsg_3_8(Msg);
                        break;
                    case 10:
                        result = this.DecodeMsg_3_10(Msg);
                        break;
                    case 11:
                        result = this.DecodeMsg_3_11(Msg);
                        break;
                }
                break;
            case 4:
                switch (Msg.MessageSCmd)
                {
                    case 1:
                        result = this.DecodeMsg_4_1(Msg);
                        break;
                }
                break;
            case 100:
                switch (Msg.MessageSCmd)
                {
                    case 1:
                        // The keep-alive reply carries an unused int followed by the server time,
                        // which replaces Time_Server.
                        Msg.ReadInt32();
                        MessageLogic.Time_Server = Msg.ReadInt32();
                        break;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Thin wrappers that route every message through MessageManage, which handles framing and
    /// sending.
    /// </summary>
    private static int SendMessage(MessageDate msg)
    {
        return MessageManage.SendMessage(msg);
    }

    private static void InitMessageHead(MessageDate Msg, ushort cmd, ushort scmd)
    {
        MessageManage.InitMessageHead(Msg, cmd, scmd);
    }

    /// <summary>
    /// Fills a Player from a fixed-layout desk record at startIndex and returns the byte count,
    /// which is always 122. The record holds a site byte, 4 skipped bytes, then state, uid, a
    /// 32-byte UTF-8 nick, head, sex, vip, chat level and type. Several coin values, win and loss
    /// counts, IP, platform, a multiplier count, a vehicle id, a new-head index and a mute flag
    /// follow, then a final pad byte.
    /// </summary>
    public static int Bytes2PlayerInfo(byte[] data, int startIndex, Player player)
    {
        int num = startIndex;
        player.Siteid = data[num];
        num++;
        num += 4;
        player.State = BitConverter.ToInt32(data, num);
        num += 4;
        player.m_Uid = BitConverter.ToInt32(data, num);
        num += 4;
        player.Nick = Encoding.UTF8.GetString(data, num, 32);
        num += 32;
        player.TouX = BitConverter.ToInt32(data, num);
        num += 4;
        player.Usex = data[num];
        num++;
        player.VipLevel = BitConverter.ToInt32(data, num);
        num += 4;
        player.chatLevel = BitConverter.ToInt32(data, num);
        num += 4;
        player.playerType = BitConverter.ToInt32(data, num);
        num += 4;
        player.m_Coin0 = BitConverter.ToInt64(data, num);
        num += 8;
        player.m_Coin5 = BitConverter.ToInt64(data, num);
        num += 8;
        player.m_Coin3 = BitConverter.ToInt64(data, num);
        num += 8;
        player.m_Coin6 = BitConverter.ToInt64(data, num);
        num += 8;
        player.GameWinNum = BitConverter.ToInt32(data, num);
        num += 4;
        player.GameLoseNum = BitConverter.ToInt32(data, num);
        num += 4;
        player.m_Coin7 = BitConverter.ToInt64(data, num);
        num += 8;
        player.Ip = BitConverter.ToInt32(data, num);
        num += 4;
        player.PlatformType = data[num];
        num++;
        player.JiabeiNum = data[num];
        num++;
        player.MotoringID = BitConverter.ToInt16(data, num);
        num += 2;
        int num2 = BitConverter.ToInt16(data, num);
        num += 2;
        // A positive head index builds the head key from uid and index: uid 12345 with index 3
        // gives "12345_3". Zero or a negative value clears it.
        if (num2 > 0)
        {
            player.Newhead = player.m_Uid + "_" + num2;
        }
        else
        {
            player.Newhead = string.Empty;
        }
        player.JinYan = data[num];
        num++;
        num++;
        return num - startIndex;
    }

    /// <summary>
    /// Convenience overload: empty nick, with the configured game id, version and current platform.
    /// </summary>
    public static int SendMsg_1_1(string uname, string pwd, int sp)
    {
        return MessageLogic.SendMsg_1_1(uname, pwd, string.Empty, sp, GameConfig.GameId, GameConfig.VersionId, (byte)Application.platform);
    }

    /// <summary>
    /// Builds the hall login 1/1. Layout: 32-byte userid, 32-byte password hash, 2-byte sp, 32-byte
    /// nick slot, platform byte, game id, version, constant byte 2, match flag, 2-byte channel, a
    /// zero int, and a 50-byte device-id slot, 165 bytes in all. It returns -1 for a userid that is
    /// too long and -2 for a password that is too long.
    /// </summary>
    public static int SendMsg_1_1(string uname, string pwd, string nick, int sp, int GameId, int VersionId, byte platform)
    {
        MessageDate messageDate = new MessageDate();
        string value;
        int num = 0;
        int num2;
        int num3 = 0;
        // The length is checked in characters and again, after lower-casing, in UTF-8 bytes.
        // Twenty 3-byte characters pass the first check but give 60 bytes and return -1.
        if (uname.Length > 32)
        {
            return -1;
        }
        if (pwd.Length > 32)
        {
            return -2;
        }
        MessageLogic.InitMessageHead(messageDate, 1, 1);
        uname = uname.ToLower();
        byte[] bytes = Encoding.UTF8.GetBytes(uname);
        if (bytes.Length > 32)
        {
            return -1;
        }
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        num += 32;
        // A password of exactly 32 characters is sent as is, taken to be a hash already. Any other
        // length is hashed with JalrevexPwdMd5 first, so stored hashes and typed passwords both
        // work.
        if (pwd.Length == 32)
        {
            value = pwd;
        }
        else
        {
            value = MessageDate.JalrevexPwdMd5(pwd);
        }
        bytes = Encoding.UTF8.GetBytes(value);
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        num += 32;
        GameZXMath.Short16ToBytes((short)sp, messageDate.MessageValue, num);
        num += 2;
        bytes = Encoding.UTF8.GetBytes(nick);
        num2 = bytes.Length;
        // At most 31 nick bytes are copied into the 32-byte slot, leaving at least one zero byte.
        // The cut is by byte, so a multi-byte character can be split.
        if (num2 > 31)
        {
            num2 = 31;
        }
        Array.Copy(bytes, 0, messageDate.MessageValue, num, num2);
        num += 32;
        messageDate.MessageValue[num] = platform;
        num++;
        GameZXMath.Int32ToBytes(GameId, messageDate.MessageValue, num);
        num += 4;
        GameZXMath.Int32ToBytes(VersionId, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageValue[num] = 2;
        num++;
        messageDate.MessageValue[num] = (byte)GameConfig.Matchflag;
        num++;
        // short.Parse throws if GameChannel is not numeric or falls outside the short range; no
        // message is sent in that case.
        GameZXMath.Short16ToBytes(short.Parse(GameConfig.GameChannel), messageDate.MessageValue, num);
        num += 2;
        GameZXMath.Int32ToBytes(num3, messageDate.MessageValue, num);
        num += 4;
        // All bytes of the device identifier are copied, but only 50 are counted in the size. The
        // send reports success as 0 regardless of the SendMessage result.
        bytes = Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier);
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        num += 50;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        velnetraTalkingData.Self.SetUserEvent(UserWant.Login, null, null, "loginhall begin");
        return 0;
    }

    /// <summary>
    /// Sends 1/2 with a single byte 1. It is used from OnLogin when a hall login answers with code
    /// 3 and IsKick is set.
    /// </summary>
    public static int SendMsg_1_2()
    {
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 1, 2);
        messageDate.MessageValue[num] = 1;
        num++;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Builds the game-server login 2/1: sp, game id, a 32-byte userid slot, a 32-byte password
    /// hash, constant 2, three zero bytes, platform and version, 81 bytes in all. It returns -3
    /// unless the hall login has completed (state 2).
    /// </summary>
    public static int SendMsg_2_1(int token, int uid, int sp, int gameid, string uname, string pwd)
    {
        MessageDate messageDate = new MessageDate();
        string value;
        int num = 0;
        if (uname.Length > 32)
        {
            return -1;
        }
        if (pwd.Length > 32)
        {
            return -2;
        }
        if (MessageLogic.m_LoginState != 2)
        {
            return -3;
        }
        MessageLogic.InitMessageHead(messageDate, 2, 1);
        GameZXMath.Int32ToBytes(sp, messageDate.MessageValue, num);
        num += 4;
        GameZXMath.Int32ToBytes(gameid, messageDate.MessageValue, num);
        num += 4;
        uname = uname.ToLower();
        byte[] bytes = Encoding.UTF8.GetBytes(uname);
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        // Writes a zero terminator after the userid inside its 32-byte slot. The password below
        // uses the same 32-character rule as SendMsg_1_1.
        messageDate.MessageValue[num + bytes.Length] = 0;
        num += 32;
        if (pwd.Length == 32)
        {
            value = pwd;
        }
        else
        {
            value = MessageDate.JalrevexPwdMd5(pwd);
        }
        bytes = Encoding.UTF8.GetBytes(value);
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        num += 32;
        messageDate.MessageValue[num] = 2;
        num++;
        messageDate.MessageValue[num] = 0;
        num++;
        messageDate.MessageValue[num] = 0;
        num++;
        messageDate.MessageValue[num] = 0;
        num++;
        messageDate.MessageValue[num] = (byte)Application.platform;
        num++;
        GameZXMath.Int32ToBytes(GameConfig.VersionId, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Unlike the hand-built messages, these senders append fields with WriteDate instead of
    /// computing offsets and MessageSize by hand.
    /// </summary>
    public static int SendMsg_2_3(byte opt, int val)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 3);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(val);
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Requests the room list. The reply is decoded by DecodeMsg_2_10, which only accepts it while
    /// Room.RoomList is empty.
    /// </summary>
    public static int SendMsg_2_10()
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 10);
        messageDate.MessageValue[0] = 1;
        messageDate.MessageSize = 1;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    public static int SendMsg_2_11(byte opt, int roomIndex, int roomId, byte isMatch, byte matchtype, int bsIndex)
    {
        return MessageLogic.SendMsg_2_11(opt, roomIndex, roomId, isMatch, matchtype, bsIndex, 0, 0);
    }

    /// <summary>
    /// Room enter or leave. Before entering (opt 1), it leaves the current desk and room, if any.
    /// Before leaving (opt 2), it leaves the desk. Any SendMsg_3_1 or nested leave goes out before
    /// this request. Unlike most senders, it returns the result of SendMessage.
    /// </summary>
    public static int SendMsg_2_11(byte opt, int roomIndex, int roomId, byte isMatch, byte matchtype, int bsIndex, byte createflag, int pwd)
    {
        if (opt == 1)
        {
            if (Desk.IsInDesk())
            {
                MessageLogic.SendMsg_3_1(2, Desk.Deskid, 0);
            }
            if (Room.currRoomInfo.roomIndex != -1)
            {
                MessageLogic.SendMsg_2_11(2, Room.currRoomInfo.roomIndex, 0, 0, 0, 0);
            }
        }
        if (opt == 2 && Desk.IsInDesk())
        {
            MessageLogic.SendMsg_3_1(2, Desk.Deskid, 0);
        }
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 11);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(roomIndex);
        messageDate.WriteDate(roomId);
        messageDate.WriteDate(isMatch);
        messageDate.WriteDate(matchtype);
        messageDate.WriteDate(bsIndex);
        messageDate.WriteDate(createflag);
        messageDate.WriteDate(pwd);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Requests room descriptions for one room; DecodeMsg_2_10 sends one per listed room.
    /// </summary>
    public static int SendMsg_2_12(int roomIndex)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 12);
        messageDate.WriteDate(roomIndex);
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Sends through MessageManage directly and returns nothing, unlike the neighbouring senders.
    /// </summary>
    public static void SendMsg_2_13(int pwd, byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageManage.InitMessageHead(messageDate, 2, 13);
        messageDate.WriteDate(pwd);
        messageDate.WriteDate(opt);
        MessageManage.SendMessage(messageDate);
    }

    /// <summary>
    /// Requests player counts per room, which DecodeMsg_2_14 applies to Room.RoomList.
    /// DecodeMsg_2_10 sends it with type 1.
    /// </summary>
    public static int SendMsg_2_14(byte type)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 14);
        messageDate.WriteDate(type);
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Requests the match list for one match type. OnLoginGame calls it for types 2, 3 and 4, the
    /// types that DecodeMsg_2_20 stores.
    /// </summary>
    public static int SendMsg_2_20(byte type)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 20);
        messageDate.WriteDate(type);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Requests details for one match; DecodeMsg_2_20 sends it for each newly seen match.
    /// </summary>
    public static int SendMsg_2_21(byte matchType, int bsIndex, int Matchid)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 21);
        messageDate.WriteDate(matchType);
        messageDate.WriteDate(bsIndex);
        messageDate.WriteDate(Matchid);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_22(byte matchType, int bsIndex)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 22);
        messageDate.WriteDate(matchType);
        messageDate.WriteDate(bsIndex);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Match apply request, answered by DecodeMsg_2_23. DecodeMsg_2_11 sends it with opt 1 for
    /// match rooms.
    /// </summary>
    public static int SendMsg_2_23(byte opt, byte matchType, int bsIndex, int Matchid)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 23);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(matchType);
        messageDate.WriteDate(bsIndex);
        messageDate.WriteDate(Matchid);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_24()
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 24);
        messageDate.WriteDate((byte)1);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_25(byte opt, int roomIndex, byte matchType, int bsIndex, int matchID)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 25);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(roomIndex);
        messageDate.WriteDate(matchType);
        messageDate.WriteDate(bsIndex);
        messageDate.WriteDate(matchID);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_30()
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 30);
        messageDate.WriteDate((byte)1);
        messageDate.WriteDate(0L);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Both password hashes go into fixed 32-byte fields, followed by an 8-byte value.
    /// </summary>
    public static int SendMsg_2_31(byte opt, string pwd_md5, string new_pwd_md5, long val)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 31);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(pwd_md5, 32);
        messageDate.WriteDate(new_pwd_md5, 32);
        messageDate.WriteDate(val);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_32(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 32);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_33(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 33);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_50(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 50);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_60(byte opt, int uid, byte siteid)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 60);
        messageDate.WriteDate(opt);
        messageDate.WriteDate(uid);
        messageDate.WriteDate(siteid);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_72(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 72);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_73(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 73);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_80(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 80);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// The chat text is sent as a UTF-8 byte length followed by the bytes, so multi-byte characters
    /// are counted correctly.
    /// </summary>
    public static int SendMsg_2_74(int itemid, int num, byte usetype, int usetarget, int targetSite, string chatmsg)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 74);
        messageDate.WriteDate(itemid);
        messageDate.WriteDate(num);
        messageDate.WriteDate(usetype);
        messageDate.WriteDate(usetarget);
        messageDate.WriteDate(targetSite);
        byte[] bytes = Encoding.UTF8.GetBytes(chatmsg);
        messageDate.WriteDate(bytes.Length);
        messageDate.WriteDate(bytes);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_2_76(int itemid, int num, byte BuyCoinType)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 76);
        messageDate.WriteDate(itemid);
        messageDate.WriteDate(num);
        messageDate.WriteDate(BuyCoinType);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// The coin type is narrowed to a byte; values above 255 lose their high bits.
    /// </summary>
    public static int SendMsg_2_77(int cointype, int coinval)
    {
        byte value = (byte)cointype;
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 2, 77);
        messageDate.WriteDate(value);
        messageDate.WriteDate(coinval);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Requests a fresh player info record, answered by DecodeMsg_3_5. Many decoders send it after
    /// coin-changing results.
    /// </summary>
    public static int SendMsg_3_5(int type)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 3, 5);
        messageDate.WriteDate(type);
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    public static int SendMsg_3_1(byte opt, int deskid, int pwd)
    {
        return MessageLogic.SendMsg_3_1(opt, deskid, pwd, 0);
    }

    /// <summary>
    /// Desk request: opt 1 sit, 2 leave, 3 sit with password, 4 sit with dijin. For opts 1, 3 and 4
    /// the current room's entry rules are checked first. On failure the code is stored in
    /// GameRun.Self.EnterRoomRet, the client leaves desk and room, and no sit request is sent. The
    /// layout is opt, desk id, password and dijin, 10 bytes.
    /// </summary>
    public static int SendMsg_3_1(byte opt, int deskid, int pwd, byte dijin)
    {
        RoomType currRoomType = Room.GetCurrRoomType();
        int value = 0;
        GameRun.Self.EnterRoomRet = 0;
        if (currRoomType != null && (opt == 1 || opt == 3 || opt == 4))
        {
            value = Room.checkCanEnterRoom2(Desk.Players[0], currRoomType);
            if (value != 0)
            {
                GameRun.Self.EnterRoomRet = value;
                if (Desk.IsInDesk())
                {
                    MessageLogic.SendMsg_3_1(2, Desk.Deskid, 0);
                }
                MessageLogic.SendMsg_2_11(2, currRoomType.RoomIndex, 0, 0, 0, 0);
                return 0;
            }
        }
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 3, 1);
        messageDate.MessageValue[num] = opt;
        num++;
        GameZXMath.Int32ToBytes(deskid, messageDate.MessageValue, num);
        num += 4;
        GameZXMath.Int32ToBytes(pwd, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageValue[num] = dijin;
        num++;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Asks for the desk snapshot of the given uid, answered by DecodeMsg_3_3. OnGameSuanFen sends
    /// it for the local player.
    /// </summary>
    public static int SendMsg_3_3(int uid)
    {
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 3, 3);
        GameZXMath.Int32ToBytes(uid, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// Layout is type byte, uid and site byte, 6 bytes in total.
    /// </summary>
    public static int SendMsg_3_7(int type, int uid, int siteid)
    {
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 3, 7);
        messageDate.MessageValue[num] = (byte)type;
        num++;
        GameZXMath.Int32ToBytes(uid, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageValue[num] = (byte)siteid;
        num++;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    public static int SendMsg_3_10(byte type1, byte bype2, byte range, string str)
    {
        return MessageLogic.SendMsg_3_10(type1, bype2, range, 0, str);
    }

    /// <summary>
    /// Chat layout: three type bytes, then four 4-byte slots, then the text length plus one in a
    /// 4-byte slot, the sender's site byte and the UTF-8 text. A zero follows the text but is not
    /// counted. For "hi", the length field holds 3 and MessageSize is 26.
    /// </summary>
    public static int SendMsg_3_10(byte type1, byte bype2, byte range, int frmID, string str)
    {
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 3, 10);
        messageDate.MessageValue[num] = type1;
        num++;
        messageDate.MessageValue[num] = bype2;
        num++;
        messageDate.MessageValue[num] = range;
        num++;
        messageDate.MessageValue[num] = (byte)frmID;
        num += 4;
        messageDate.MessageValue[num] = 0;
        num += 4;
        messageDate.MessageValue[num] = 0;
        num += 4;
        messageDate.MessageValue[num] = 0;
        num += 4;
        ushort value = (ushort)Encoding.UTF8.GetByteCount(str);
        GameZXMath.Ushort16ToBytes((ushort)(value + 1), messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageValue[num] = Desk.Players[0].Siteid;
        num++;
        byte[] bytes = Encoding.UTF8.GetBytes(str);
        Array.Copy(bytes, 0, messageDate.MessageValue, num, bytes.Length);
        messageDate.MessageValue[num + bytes.Length] = 0;
        num += bytes.Length;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        return 0;
    }

    /// <summary>
    /// The file name length is taken in characters and used as the field length, while the nick
    /// goes into a fixed 32-byte field.
    /// </summary>
    public static int SendMsg_3_11(byte type, int uid, byte site, byte isauto, string nick, string filename)
    {
        MessageDate messageDate = new MessageDate();
        short valueLength = (short)filename.Length;
        MessageLogic.InitMessageHead(messageDate, 3, 11);
        messageDate.WriteDate(type);
        messageDate.WriteDate(uid);
        messageDate.WriteDate(site);
        messageDate.WriteDate(isauto);
        messageDate.WriteDate(nick, 32);
        messageDate.WriteDate(valueLength);
        messageDate.WriteDate(filename, (int)valueLength);
        return MessageLogic.SendMessage(messageDate);
    }

    public static int SendMsg_4_1(byte opt)
    {
        MessageDate messageDate = new MessageDate();
        MessageLogic.InitMessageHead(messageDate, 4, 1);
        messageDate.WriteDate(opt);
        return MessageLogic.SendMessage(messageDate);
    }

    /// <summary>
    /// Sends the running counter as 2 bytes in a 4-byte field and then increments it. The ushort
    /// counter wraps from 65535 to 0 in an unchecked context. The reply, 100/1, refreshes
    /// Time_Server.
    /// </summary>
    private static int SendMsg_KeepLive()
    {
        MessageDate messageDate = new MessageDate();
        int num = 0;
        MessageLogic.InitMessageHead(messageDate, 100, 1);
        GameZXMath.Ushort16ToBytes(MessageLogic.instance.KeepLiveCount, messageDate.MessageValue, num);
        num += 4;
        messageDate.MessageSize = (ushort)num;
        MessageLogic.SendMessage(messageDate);
        MessageLogic.instance.KeepLiveCount += 1;
        return 0;
    }

    /// <summary>
    /// Decodes the hall login reply into the local player (seat 0). Only codes 1 and 2 carry a
    /// player record; codes 3 to 7 and 100 carry only a text message. The code is then passed to
    /// OnLogin and returned, so DecodeGameMsg reports it.
    /// </summary>
    private int DecodeMsg_1_1(MessageDate Msg)
    {
        Player player = Desk.Players[0];
        int result = 0;
        string nick = string.Empty;
        int num = 0;
        byte b = Msg.ReadByte();
        result++;
        if (b == 1 || b == 2)
        {
            // Entries for every configured task are appended with state 0, so DecodeMsg_2_80 can
            // later set their states by id.
            for (int i = 0; i < GameConfig.TaskConfig.TaskList1.Count; i++)
            {
                PTask ptask = new PTask();
                ptask.TaskID = GameConfig.TaskConfig.TaskList1[i].TaskID;
                ptask.TaskState = 0;
                player.Task.TaskList.Add(ptask);
            }
            for (int i = 0; i < GameConfig.TaskConfig.TaskList2.Count; i++)
            {
                PTask ptask = new PTask();
                ptask.TaskID = GameConfig.TaskConfig.TaskList2[i].TaskID;
                ptask.TaskState = 0;
                player.Task.TaskList.Add(ptask);
            }
            player.Gameid = Msg.ReadInt32();
            player.Token = Msg.ReadInt32();
            player.Nick = GameSDK.GetUTF8String(Msg.ReadUTf8String(32));
            player.m_Uid = Msg.ReadInt32();
            player.m_Coin0 = Msg.ReadInt64();
            player.m_Coin1 = Msg.ReadInt64();
            player.m_Coin2 = Msg.ReadInt64();
            player.m_Coin3 = Msg.ReadInt64();
            player.m_Coin4 = Msg.ReadInt64();
            player.m_Coin5 = Msg.ReadInt64();
            player.m_Coin6 = Msg.ReadInt64();
            player.TouX = (int)Msg.ReadByte();
            player.Usex = Msg.ReadByte();
            player.playerType = Msg.ReadInt32();
            player.WinNun = Msg.ReadInt64();
            player.LoseNum = Msg.ReadInt64();
            player.LastLoginIP = Msg.ReadInt32();
            player.LastLoginTime = Msg.ReadInt32();
            // One unnamed int is skipped. The next two ints are the game-server addresses and the
            // int after them the port, all used by Load_Level.
            Msg.ReadInt32();
            this.GameIP[0] = Msg.ReadInt32();
            this.GameIP[1] = Msg.ReadInt32();
            this.GamePort = Msg.ReadInt32();
            player.Userid = MessageLogic.MyGameInfo.userid;
            // Stores the password hash with the same 32-character rule as SendMsg_1_1.
            if (MessageLogic.MyGameInfo.pwd.Length == 32)
            {
                player.pwdMd5 = MessageLogic.MyGameInfo.pwd;
            }
            else
            {
                player.pwdMd5 = MessageDate.JalrevexPwdMd5(MessageLogic.MyGameInfo.pwd);
            }
            MessageLogic.Time_Server = Msg.ReadInt32();
            byte b2 = Msg.ReadByte();
            // Bit 0 hides the recharge panel and bit 1 hides the award panel. A value of 3 sets
            // both. The flags are only ever set here, never cleared.
            if ((b2 & 1) > 0)
            {
                MessageLogic.IsHidden_InputPanel = true;
            }
            if ((b2 & 2) > 0)
            {
                MessageLogic.IsHidden_AwardPanel = true;
            }
            // The login-day count is folded into a 1–7 weekly cycle: 9 gives 2 and 14 gives 7,
            // while 0 stays 0.
            num = Msg.ReadInt32();
            player.LoginDay = num % 7;
            if (num > 0 && player.LoginDay == 0)
            {
                player.LoginDay = 7;
            }
            player.sp = (int)Msg.ReadByte();
            MessageLogic.MinSaveMoney = Msg.ReadInt32();
            player.IsBankPwd = (Msg.ReadByte() > 0);
            player.VipLevel = Msg.ReadInt32();
            player.VipPrizeCount = Msg.ReadByte();
            player.Kinghucount = Msg.ReadByte();
            player.KingHuKG = Msg.ReadInt32();
            // Without VIP info at level 1 or above, the VIP prize and special-win counts just read
            // are forced to 0.
            if (player.VipInfo == null || player.VipInfo.VipLevel <= 0)
            {
                player.VipPrizeCount = 0;
                player.Kinghucount = 0;
            }
            int num2 = (int)Msg.ReadInt16();
            if (num2 > 0)
            {
                player.Newhead = player.Uid + "_" + num2;
            }
            else
            {
                player.Newhead = string.Empty;
            }
            player.Autograph = Msg.ReadUTf8String(120);
            // The stored token is the server value with bytes 0, 1 and 3 of its Int32ToBytes form
            // bitwise complemented and byte 2 left as is. MessageManage uses this transformed
            // value.
            byte[] array = new byte[4];
            GameZXMath.Int32ToBytes(player.Token, array);
            array[0] = (byte)(~array[0]);
            array[1] = (byte)(~array[1]);
            array[3] = (byte)(~array[3]);
            player.Token = BitConverter.ToInt32(array, 0);
            MessageManage.SetMessageToken(player.Token);
            MessageManage.SetMessageUid(player.Uid);
        }
        else if (b == 7 || b == 100)
        {
            nick = Msg.ReadString(Encoding.UTF8);
        }
        else if (b == 3 || b == 4 || b == 5 || b == 6)
        {
            nick = Msg.ReadString(Encoding.UTF8);
        }
        this.OnLogin(b, player, nick);
        return (int)b;
    }

    /// <summary>
    /// Reads one byte at fixed offset 2 of the payload as a delay in seconds, closes the socket,
    /// and schedules a new hall login after that delay.
    /// </summary>
    private int DecodeMsg_1_2(MessageDate Msg)
    {
        int index = 0;
        index = 2;
        int num = (int)Msg.MessageValue[index];
        MessageLogic.CloseSocket();
        MessageLogic.Start_SendReLogin((float)num);
        return 0;
    }

    private int DecodeMsg_1_10(MessageDate Msg)
    {
        return 0;
    }

    /// <summary>
    /// Decodes the game-server login reply. Code 1 fills the local player's coins, stats, seat,
    /// desk and room. Other codes carry no record. The code is passed on to OnLoginGame.
    /// </summary>
    private int DecodeMsg_2_1(MessageDate Msg)
    {
        int result = 0;
        Player player = Desk.Players[0];
        byte b = Msg.ReadByte();
        result++;
        if (b == 1)
        {
            player.Token = Msg.ReadInt32();
            player.Nick = GameSDK.GetUTF8String(Msg.ReadUTf8String(32));
            player.m_Uid = Msg.ReadInt32();
            player.TouX = Msg.ReadInt32();
            player.Usex = Msg.ReadByte();
            player.m_Coin0 = Msg.ReadInt64();
            player.m_Coin1 = Msg.ReadInt64();
            player.m_Coin2 = Msg.ReadInt64();
            player.m_Coin3 = Msg.ReadInt64();
            player.m_Coin4 = Msg.ReadInt64();
            player.m_Coin5 = Msg.ReadInt64();
            player.m_Coin6 = Msg.ReadInt64();
            player.WinNun = Msg.ReadInt64();
            player.LoseNum = Msg.ReadInt64();
            Msg.ReadInt64();
            Msg.ReadInt64();
            player.GameWinNum = Msg.ReadInt32();
            player.GameLoseNum = Msg.ReadInt32();
            Msg.ReadInt32();
            player.chatLevel = Msg.ReadInt32();
            player.playerType = Msg.ReadInt32();
            player.Siteid = Msg.ReadByte();
            player.Deskid = Msg.ReadInt32();
            player.RoomIndex = Msg.ReadInt32();
            // The fullness flag is inverted: wire byte 0 gives IsFull true.
            player.IsFull = (Msg.ReadByte() == 0);
            player.Enable = true;
            // A room index above 0 means the server still has the player in a room, so the
            // reconnect flag is set. OnGameSuanFen, OnGameOver and OnSuanFenOver clear it again.
            if (player.RoomIndex > 0)
            {
                player.IsReConnect = true;
            }
        }
        this.OnLoginGame((int)b, player);
        return 0;
    }

    /// <summary>
    /// The server ends the game connection: the socket is closed through MessageManage directly,
    /// and event_DecodeMsg_2_2 follows. Because MessageLogic.CloseSocket is not used, socketState
    /// and isInitiativeClose are left unchanged here.
    /// </summary>
    private int DecodeMsg_2_2(MessageDate Msg)
    {
        MessageManage.CloseSocket();
        if (MessageLogic.event_DecodeMsg_2_2 != null)
        {
            MessageLogic.event_DecodeMsg_2_2();
        }
        return 0;
    }

    /// <summary>
    /// Fills Room.RoomList once per session. While the list has entries, later replies are ignored
    /// unread, until ClearGloble runs Room.Clear.
    /// </summary>
    private int DecodeMsg_2_10(MessageDate Msg)
    {
        if (Room.RoomList.Count > 0)
        {
            return 0;
        }
        int num = (int)Msg.ReadByte();
        for (int i = 0; i < num; i++)
        {
            RoomType roomType = new RoomType();
            roomType.RoomIndex = Msg.ReadInt32();
            roomType.roomtype = Msg.ReadByte();
            roomType.CoinType = Msg.ReadByte();
            roomType.DiJin = Msg.ReadInt32();
            roomType.Limit_Level = Msg.ReadInt32();
            roomType.CurrNum = Msg.ReadInt32();
            roomType.RoomPower = Msg.ReadInt32();
            roomType.IsCreate = (Msg.ReadByte() == 1);
            roomType.RoomState = Msg.ReadByte();
            roomType.IsFengDing = Msg.ReadByte();
            roomType.RoomName = Msg.ReadUTf8String(36);
            // Each room carries a count of coin limits, sent as all minimums first, then all
            // maximums. The two loops pair them by index, so with 2 limits the wire order is min0,
            // min1, max0, max1.
            int num2 = (int)Msg.ReadByte();
            Limit_RoomCoin[] array = new Limit_RoomCoin[num2];
            for (byte b = 0; b < num2; b += 1)
            {
                array[(int)b] = new Limit_RoomCoin();
                array[(int)b].type = b;
                array[(int)b].limitMin = Msg.ReadInt32();
                roomType.LimitCoin.Add(array[(int)b]);
            }
            for (byte b = 0; b < num2; b += 1)
            {
                array[(int)b].limitMax = Msg.ReadInt32();
            }
            Room.RoomList.Add(roomType);
        }
        if (MessageLogic.event_DecodeMsg_2_10 != null)
        {
            MessageLogic.event_DecodeMsg_2_10(Room.RoomList);
        }
        // After the list is stored, descriptions are requested for each room, followed by player
        // counts.
        for (int i = 0; i < Room.RoomList.Count; i++)
        {
            MessageLogic.SendMsg_2_12(Room.RoomList[i].RoomIndex);
        }
        MessageLogic.SendMsg_2_14(1);
        return 0;
    }

    /// <summary>
    /// Room enter or leave result. On success (1), sub-result 1 means entered: the current room
    /// info is stored, and if the player is not at a desk, a sit request follows. Sub-result 2
    /// means left, and the room index becomes -1. Any other result carries an error text.
    /// </summary>
    private int DecodeMsg_2_11(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        byte b = 0;
        string text = string.Empty;
        byte b2 = 0;
        byte b3 = 0;
        int num2 = 0;
        if (num == 1)
        {
            b2 = Msg.ReadByte();
            if (b2 == 1)
            {
                Room.currRoomInfo.roomIndex = Msg.ReadInt32();
                Room.currRoomInfo.matchType = Msg.ReadByte();
                Room.currRoomInfo.bsIndex = Msg.ReadInt32();
                Room.currRoomInfo.matchId = Msg.ReadInt32();
                Room.currRoomInfo.coinType = Msg.ReadByte();
                Room.currRoomInfo.diJin = Msg.ReadInt32();
                b = Msg.ReadByte();
                b3 = Msg.ReadByte();
                num2 = Msg.ReadInt32();
                if (!Desk.IsInDesk())
                {
                    // The sit variant depends on the reply. With no dijin value, a password of 0
                    // gives opt 1 and any other gives opt 3 with that password. A non-zero dijin
                    // gives opt 4.
                    if (b3 == 0)
                    {
                        if (num2 == 0)
                        {
                            MessageLogic.SendMsg_3_1(1, 0, num2);
                        }
                        else
                        {
                            MessageLogic.SendMsg_3_1(3, 0, num2);
                        }
                    }
                    else
                    {
                        MessageLogic.SendMsg_3_1(4, 0, 0, b3);
                    }
                }
                velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom, Desk.Players[0], Room.GetCurrRoomType(), "in room ok");
            }
            else if (b2 == 2)
            {
                Room.currRoomInfo.roomIndex = -1;
                velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom, Desk.Players[0], Room.GetCurrRoomType(), "out room ok");
            }
        }
        else
        {
            text = Msg.ReadString(Encoding.UTF8);
            velnetraTalkingData.Self.SetUserEvent(UserWant.InRoom, Desk.Players[0], Room.GetCurrRoomType(), "room err");
        }
        if (MessageLogic.event_DecodeMsg_2_11 != null)
        {
            MessageLogic.event_DecodeMsg_2_11(num, (int)b2, Room.currRoomInfo, text);
        }
        // Entering a type-2 match room with the match flag set applies to that match
        // automatically, but only if the player has not applied yet (PlayerState 0). Otherwise an
        // error is logged.
        if (b2 == 1 && b == 1 && Room.currRoomInfo.matchType == 2)
        {
            GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(2, Room.currRoomInfo.bsIndex);
            if (gameMatchByTypeAndID != null && gameMatchByTypeAndID.PlayerState == 0)
            {
                MessageLogic.SendMsg_2_23(1, gameMatchByTypeAndID.match_type, gameMatchByTypeAndID.bsIndex, gameMatchByTypeAndID.matchId);
            }
            else
            {
                Debug.LogError("errr: not find match where roonIndex=" + Room.currRoomInfo.roomIndex);
            }
        }
        return 0;
    }

    /// <summary>
    /// Stores the maximum base stake and three 128-byte descriptions for one room. The 8 bytes in
    /// between are skipped. Unknown room indexes are read and dropped.
    /// </summary>
    private int DecodeMsg_2_12(MessageDate Msg)
    {
        int roomIndex = Msg.ReadInt32();
        byte max_Dijing = Msg.ReadByte();
        for (int i = 0; i < 8; i++)
        {
            Msg.ReadByte();
        }
        string text = Msg.ReadUTf8String(128);
        string text2 = Msg.ReadUTf8String(128);
        string text3 = Msg.ReadUTf8String(128);
        int indesByRoomIndex = Room.GetIndesByRoomIndex(roomIndex);
        if (indesByRoomIndex >= 0)
        {
            Room.RoomList[indesByRoomIndex].roomDesc1 = text;
            Room.RoomList[indesByRoomIndex].roomDesc2 = text2;
            Room.RoomList[indesByRoomIndex].roomDesc3 = text3;
            Room.RoomList[indesByRoomIndex].max_Dijing = (int)max_Dijing;
        }
        return 0;
    }

    /// <summary>
    /// Private-room lookup result. Success carries four ints and a byte, 18 bytes with the result
    /// byte, and the rest of the payload is text. Failure uses the whole remainder after the result
    /// byte as the error text.
    /// </summary>
    private int DecodeMsg_2_13(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        string text = string.Empty;
        int num2 = 0;
        int num3 = 0;
        int num4 = 0;
        int num5 = 0;
        byte b = 0;
        string text2 = string.Empty;
        if (num == 1)
        {
            num2 = Msg.ReadInt32();
            num3 = Msg.ReadInt32();
            num4 = Msg.ReadInt32();
            num5 = Msg.ReadInt32();
            b = Msg.ReadByte();
            text2 = Msg.ReadUTf8String(Msg.MessageSize - 18);
        }
        else
        {
            text = Msg.ReadUTf8String(Msg.MessageSize - 1);
        }
        if (MessageLogic.event_DecodeMsg_2_13 != null)
        {
            MessageLogic.event_DecodeMsg_2_13(num, text, num2, num3, num4, num5, (int)b, text2);
            velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "baofang findresult " + num);
        }
        return 0;
    }

    /// <summary>
    /// Updates the player count of each listed room. Entries for unknown room indexes are skipped.
    /// </summary>
    private int DecodeMsg_2_14(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        for (int i = 0; i < num; i++)
        {
            int num2 = Msg.ReadInt32();
            int num3 = Msg.ReadInt32();
            int indesByRoomIndex = Room.GetIndesByRoomIndex(num2);
            if (indesByRoomIndex >= 0)
            {
                Room.RoomList[indesByRoomIndex].Peoplenum = num3;
            }
        }
        return 0;
    }

    /// <summary>
    /// Merges a match list into GameMatchs. Each entry updates an existing match or adds a new one.
    /// New matches also get a detail request. A second section then adds per-match extras in the
    /// same order as the first.
    /// </summary>
    private int DecodeMsg_2_20(MessageDate Msg)
    {
        Msg.ReadByte();
        byte b = Msg.ReadByte();
        bool flag = false;
        List<GameMatchInfo> list = null;
        List<GameMatchInfo> list2 = new List<GameMatchInfo>();
        for (int i = 0; i < (int)b; i++)
        {
            byte match_type = Msg.ReadByte();
            int bsIndex = Msg.ReadInt32();
            list = null;
            switch (match_type)
            {
                case 2:
                    list = GameMatchs.matchList2;
                    break;
                case 3:
                    list = GameMatchs.matchList3;
                    break;
                case 4:
                    list = GameMatchs.matchList4;
                    break;
                default:
                    Debug.LogError(" not define match_type =" + match_type);
                    break;
            }
            // Entries of an unknown type are still read for their type and index, but their
            // remaining fields are not. A null is added to list2 to keep its positions aligned
            // with the second section.
            if (list != null)
            {
                GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(match_type, bsIndex);
                if (gameMatchByTypeAndID == null)
                {
                    gameMatchByTypeAndID = new GameMatchInfo();
                    list.Add(gameMatchByTypeAndID);
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                gameMatchByTypeAndID.match_type = match_type;
                gameMatchByTypeAndID.bsIndex = bsIndex;
                gameMatchByTypeAndID.matchId = Msg.ReadInt32();
                gameMatchByTypeAndID.applyTime = Msg.ReadInt32();
                gameMatchByTypeAndID.btime = Msg.ReadInt32();
                gameMatchByTypeAndID.etime = Msg.ReadInt32();
                gameMatchByTypeAndID.match_minnum = Msg.ReadInt32();
                gameMatchByTypeAndID.match_maxnum = Msg.ReadInt32();
                gameMatchByTypeAndID.applyNum = Msg.ReadInt32();
                gameMatchByTypeAndID.match_order = Msg.ReadInt32();
                gameMatchByTypeAndID.roomIndex = Msg.ReadInt32();
                string text = Msg.ReadUTf8String(32);
                // Names are cut at the first zero character, so the padding of the 32-byte field
                // is dropped.
                int num = text.IndexOf('\0', 0);
                if (num >= 0)
                {
                    gameMatchByTypeAndID.matchName = text.Substring(0, num);
                }
                else
                {
                    gameMatchByTypeAndID.matchName = text;
                }
                list2.Add(gameMatchByTypeAndID);
                if (!flag)
                {
                    MessageLogic.SendMsg_2_21(gameMatchByTypeAndID.match_type, gameMatchByTypeAndID.bsIndex, gameMatchByTypeAndID.matchId);
                }
            }
            else
            {
                list2.Add(null);
            }
        }
        // The extras are matched to entries by position i, not by id, and null entries skip them.
        b = Msg.ReadByte();
        for (int i = 0; i < (int)b; i++)
        {
            int bskCount = (int)Msg.ReadByte();
            int bsk_Value = (int)Msg.ReadByte();
            int normalMaxNum = (int)Msg.ReadByte();
            int vipMaxNum = (int)Msg.ReadByte();
            int bsk_PrizeCoin = (int)Msg.ReadByte();
            int bsk_PrizeValue = Msg.ReadInt32();
            GameMatchInfo gameMatchInfo = list2[i];
            if (gameMatchInfo != null)
            {
                list2[i].bskCount = bskCount;
                list2[i].bsk_Value = bsk_Value;
                list2[i].normalMaxNum = normalMaxNum;
                list2[i].vipMaxNum = vipMaxNum;
                list2[i].bsk_PrizeCoin = bsk_PrizeCoin;
                list2[i].bsk_PrizeValue = bsk_PrizeValue;
            }
        }
        GameMatchs.CheckReconnectMachInfo();
        if (MessageLogic.event_DecodeMsg_2_20 != null)
        {
            MessageLogic.event_DecodeMsg_2_20();
        }
        GameMatchs.IsInitMatchInfo = true;
        return 0;
    }

    /// <summary>
    /// Match detail reply. It refreshes applicant count, order and description. It then rebuilds
    /// three coin lists with 7 slots each (award, entry fee, extra first-place award), keeping only
    /// slots with a positive amount and using the slot index as coin type, followed by 4
    /// award-giving bytes.
    /// </summary>
    private int DecodeMsg_2_21(MessageDate Msg)
    {
        byte match_type = Msg.ReadByte();
        int bsIndex = Msg.ReadInt32();
        Msg.ReadInt32();
        GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(match_type, bsIndex);
        if (gameMatchByTypeAndID == null)
        {
            Debug.LogError(" not find match : matchtype=" + match_type + "  bsIndex=" + bsIndex);
            return 0;
        }
        gameMatchByTypeAndID.bsIndex = bsIndex;
        gameMatchByTypeAndID.applyNum = Msg.ReadInt32();
        gameMatchByTypeAndID.match_order = Msg.ReadInt32();
        gameMatchByTypeAndID.MatchDesc = Msg.ReadUTf8String(100);
        gameMatchByTypeAndID.Award.Clear();
        for (byte b = 0; b < 7; b += 1)
        {
            int num = Msg.ReadInt32();
            if (num > 0)
            {
                MatchCoin matchCoin = new MatchCoin();
                matchCoin.coinNum = num;
                matchCoin.coinType = b;
                gameMatchByTypeAndID.Award.Add(matchCoin);
            }
        }
        gameMatchByTypeAndID.applyMoney.Clear();
        for (byte b = 0; b < 7; b += 1)
        {
            int num2 = Msg.ReadInt32();
            if (num2 > 0)
            {
                MatchCoin matchCoin2 = new MatchCoin();
                matchCoin2.coinNum = num2;
                matchCoin2.coinType = b;
                gameMatchByTypeAndID.applyMoney.Add(matchCoin2);
            }
        }
        gameMatchByTypeAndID.extraFirstAward.Clear();
        for (byte b = 0; b < 7; b += 1)
        {
            int num3 = Msg.ReadInt32();
            if (num3 > 0)
            {
                MatchCoin matchCoin3 = new MatchCoin();
                matchCoin3.coinNum = num3;
                matchCoin3.coinType = b;
                gameMatchByTypeAndID.extraFirstAward.Add(matchCoin3);
            }
        }
        gameMatchByTypeAndID.awardGiving.Clear();
        for (byte b = 0; b < 4; b += 1)
        {
            gameMatchByTypeAndID.awardGiving.Add((int)Msg.ReadByte());
        }
        gameMatchByTypeAndID.peopleWinNum = Msg.ReadInt32();
        gameMatchByTypeAndID.FirstNick = Msg.ReadUTf8String(32);
        gameMatchByTypeAndID.OnUpdateChange();
        return 0;
    }

    /// <summary>
    /// Ranking reply: totals and own rank and points, then a ranking list rebuilt from scratch. A
    /// second list of values is applied to the ranking entries by position. Extra values beyond the
    /// ranking length are read and discarded.
    /// </summary>
    private int DecodeMsg_2_22(MessageDate Msg)
    {
        byte match_type = Msg.ReadByte();
        int bsIndex = Msg.ReadInt32();
        GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(match_type, bsIndex);
        if (gameMatchByTypeAndID == null)
        {
            Debug.LogError(" not find match : matchtype=" + match_type + "  bsIndex=" + bsIndex);
            return 0;
        }
        gameMatchByTypeAndID.MatchAllNum = Msg.ReadInt32();
        gameMatchByTypeAndID.myRanking = Msg.ReadInt32();
        gameMatchByTypeAndID.myJiFen = Msg.ReadInt32();
        int num = Msg.ReadInt32();
        gameMatchByTypeAndID.matchRanking.Clear();
        for (int i = 0; i < num; i++)
        {
            MatchRanking matchRanking = new MatchRanking();
            matchRanking.index = i;
            matchRanking.Nick = Msg.ReadUTf8String(32);
            matchRanking.uid = Msg.ReadInt32();
            matchRanking.JiFen = Msg.ReadInt32();
            gameMatchByTypeAndID.matchRanking.Add(matchRanking);
        }
        gameMatchByTypeAndID.myJiFenJiaChen = (int)Msg.ReadInt16();
        gameMatchByTypeAndID.MyBskCount = (int)Msg.ReadByte();
        num = (int)Msg.ReadInt16();
        for (int i = 0; i < num; i++)
        {
            int bskValue = (int)Msg.ReadInt16();
            if (i < gameMatchByTypeAndID.matchRanking.Count)
            {
                gameMatchByTypeAndID.matchRanking[i].BskValue = bskValue;
            }
        }
        gameMatchByTypeAndID.OnUpdateChange();
        return 0;
    }

    /// <summary>
    /// Apply or cancel result. Result 1 identifies the match, and sub-code 1 marks it applied while
    /// any other sub-code marks it not applied. Listeners are told either way; the match passed to
    /// them may be null if it is unknown. Any other result has an error text instead.
    /// </summary>
    private int DecodeMsg_2_23(MessageDate Msg)
    {
        string text = string.Empty;
        int num = (int)Msg.ReadByte();
        byte b;
        byte b2 = b = 0;
        int bsIndex = 0;
        b = Msg.ReadByte();
        if (num == 1)
        {
            b2 = Msg.ReadByte();
            bsIndex = Msg.ReadInt32();
            Msg.ReadInt32();
            Msg.ReadInt32();
            GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(b2, bsIndex);
            if (gameMatchByTypeAndID != null)
            {
                if (b == 1)
                {
                    gameMatchByTypeAndID.PlayerState = 1;
                }
                else
                {
                    gameMatchByTypeAndID.PlayerState = 0;
                }
                gameMatchByTypeAndID.OnUpdateChange();
            }
            if (MessageLogic.event_DecodeMsg_2_23 != null)
            {
                MessageLogic.event_DecodeMsg_2_23(gameMatchByTypeAndID, b, string.Empty);
            }
            return 0;
        }
        text = Msg.ReadString(Encoding.UTF8);
        if (MessageLogic.event_DecodeMsg_2_23 != null)
        {
            MessageLogic.event_DecodeMsg_2_23(null, b, text);
        }
        return 0;
    }

    /// <summary>
    /// Lists the matches the player has already applied to and marks each known one as applied
    /// (PlayerState 1). Unknown entries are skipped.
    /// </summary>
    private int DecodeMsg_2_24(MessageDate Msg)
    {
        Msg.ReadByte();
        byte b = Msg.ReadByte();
        for (int i = 0; i < (int)b; i++)
        {
            byte match_type = Msg.ReadByte();
            int bsIndex = Msg.ReadInt32();
            Msg.ReadInt32();
            Msg.ReadByte();
            GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID(match_type, bsIndex);
            if (gameMatchByTypeAndID != null)
            {
                gameMatchByTypeAndID.PlayerState = 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Server prompt to join a match room. For result 1 with sub-code 1 or 2, it enters the room as
    /// a match (isMatch 1) with the given type and index. Both sub-codes send the same request.
    /// </summary>
    private int DecodeMsg_2_25(MessageDate Msg)
    {
        byte b = Msg.ReadByte();
        byte b2 = Msg.ReadByte();
        int num = Msg.ReadInt32();
        byte matchType = Msg.ReadByte();
        int bsIndex = Msg.ReadInt32();
        Msg.ReadInt32();
        Msg.ReadInt32();
        Msg.ReadString(Encoding.UTF8);
        if ((int)b == 1)
        {
            if (b2 == 1)
            {
                MessageLogic.SendMsg_2_11(1, num, 0, 1, matchType, bsIndex);
            }
            else if (b2 == 2)
            {
                MessageLogic.SendMsg_2_11(1, num, 0, 1, matchType, bsIndex);
            }
        }
        return 0;
    }

    /// <summary>
    /// Match state change for (type, index). State 3 refreshes details for applied matches. State 6
    /// marks an applied match as 100 and leaves its stored state unchanged. States 3 and 4 request
    /// fresh player info. State 5 removes the match, after listeners have been told.
    /// </summary>
    private int DecodeMsg_2_26(MessageDate Msg)
    {
        Msg.ReadInt32();
        int num = Msg.ReadInt32();
        int num2 = Msg.ReadInt32();
        int num3 = Msg.ReadInt32();
        GameMatchInfo gameMatchByTypeAndID = GameMatchs.GetGameMatchByTypeAndID((byte)num, num2);
        if (gameMatchByTypeAndID != null && num3 == 3 && gameMatchByTypeAndID.PlayerState == 1)
        {
            MessageLogic.SendMsg_2_21(gameMatchByTypeAndID.match_type, gameMatchByTypeAndID.bsIndex, gameMatchByTypeAndID.matchId);
        }
        if (gameMatchByTypeAndID != null && gameMatchByTypeAndID.PlayerState == 1 && num3 == 6)
        {
            gameMatchByTypeAndID.PlayerState = 100;
        }
        if (gameMatchByTypeAndID != null && num3 != 6)
        {
            gameMatchByTypeAndID.matchState = num3;
        }
        if (num3 == 3 || num3 == 4)
        {
            MessageLogic.SendMsg_3_5(1);
        }
        if (MessageLogic.event_MatchState != null)
        {
            MessageLogic.event_MatchState(num, num2, num3);
        }
        if (num3 == 5)
        {
            GameMatchs.RemoveMatch((byte)num, num2);
        }
        return 0;
    }

    /// <summary>
    /// Rescue-money result: listeners get the raw result, sub-code and amount. A result of 1 with
    /// sub-code 0 also requests fresh player info.
    /// </summary>
    private int DecodeMsg_2_30(MessageDate Msg)
    {
        byte raw = Msg.ReadByte();
        int num = (int)Msg.ReadByte();
        long lvalue = Msg.ReadInt64();
        Msg.ReadByte();
        if (MessageLogic.event_DecodeMsg_2_30 != null)
        {
            MessageLogic.event_DecodeMsg_2_30(raw, (byte)num, lvalue);
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Dibao, Desk.Players[0], null, "Dibao result" + num);
        if ((int)raw == 1 && num == 0)
        {
            MessageLogic.SendMsg_3_5(1);
        }
        return 0;
    }

    private int DecodeMsg_2_31(MessageDate Msg)
    {
        byte raw = Msg.ReadByte();
        int num = (int)Msg.ReadByte();
        long cur_lq = Msg.ReadInt64();
        long all_lq = Msg.ReadInt64();
        if (MessageLogic.event_DecodeMsg_2_31 != null)
        {
            MessageLogic.event_DecodeMsg_2_31((int)raw, num, cur_lq, all_lq);
        }
        return 0;
    }

    /// <summary>
    /// Stores the bound phone number, as a decimal string, and whether identity binding is done.
    /// </summary>
    private int DecodeMsg_2_32(MessageDate Msg)
    {
        MessageLogic.MyGameInfo.PhoneNum = Msg.ReadUInt64().ToString();
        MessageLogic.MyGameInfo.flgBindIdentity = (Msg.ReadByte() == 1);
        return 0;
    }

    /// <summary>
    /// Only result 1 with type 1 updates the rescue amount; the second 8-byte value is discarded.
    /// </summary>
    private int DecodeMsg_2_33(MessageDate Msg)
    {
        if (Msg.ReadByte() == 1)
        {
            int num = (int)Msg.ReadByte();
            long num2 = Msg.ReadInt64();
            Msg.ReadInt64();
            if (num == 1)
            {
                GameInfo.DiBaoMoney = num2;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reward result with 7 coin amounts, coin type equal to slot index. Types above 2 refresh
    /// achievements and player info, type 1 refreshes player info, and type 2 also resets the
    /// play-count prize cycle before refreshing.
    /// </summary>
    private int DecodeMsg_2_50(MessageDate Msg)
    {
        byte b = Msg.ReadByte();
        byte b2 = Msg.ReadByte();
        List<MatchCoin> list = new List<MatchCoin>();
        if (b2 == 1)
        {
            for (byte coinType = 0; coinType < 7; coinType += 1)
            {
                MatchCoin matchCoin = new MatchCoin();
                matchCoin.coinType = coinType;
                matchCoin.coinNum = Msg.ReadInt32();
                list.Add(matchCoin);
            }
            if (MessageLogic.event_DecodeMsg_2_50 != null)
            {
                MessageLogic.event_DecodeMsg_2_50((int)b, list);
            }
            if (b > 2)
            {
                MessageLogic.SendMsg_2_60(1, 0, 0);
                MessageLogic.SendMsg_3_5(1);
            }
            if (b == 1)
            {
                MessageLogic.SendMsg_3_5(1);
            }
            if (b == 2)
            {
                MessageLogic.PlayGameNum = 0;
                MessageLogic.SendMsg_3_5(1);
            }
        }
        return 0;
    }

    /// <summary>
    /// Replaces the local player's achievements with 8 values, given ids 3 through 10 in wire
    /// order.
    /// </summary>
    private int DecodeMsg_2_60(MessageDate Msg)
    {
        byte b = Msg.ReadByte();
        Msg.ReadInt32();
        Msg.ReadByte();
        if (b == 1)
        {
            Desk.Players[0].achieve.Clear();
            for (byte b2 = 0; b2 < 8; b2 += 1)
            {
                achieve achieve = new achieve();
                achieve.id = (byte)(b2 + 3);
                achieve.val = Msg.ReadInt32();
                Desk.Players[0].achieve.Add(achieve);
            }
            if (MessageLogic.event_DecodeMsg_2_60 != null)
            {
                MessageLogic.event_DecodeMsg_2_60(Desk.Players[0].achieve);
            }
        }
        return 0;
    }

    /// <summary>
    /// Rebuilds the local player's bag: owned items first, then a second list, both
    /// length-prefixed. Items with a count of 0 or less, or that the item config does not know, are
    /// dropped. A successful reply also requests the vehicle info.
    /// </summary>
    private int DecodeMsg_2_72(MessageDate Msg)
    {
        int result = 0;
        int num = 0;
        int num2 = 0;
        if ((int)Msg.ReadByte() == 1)
        {
            Player player = Desk.Players[0];
            player.Bag.MyItem.Clear();
            player.Bag.RecItem.Clear();
            num = (int)Msg.ReadInt16();
            for (int i = 0; i < num; i++)
            {
                int itemID = Msg.ReadInt32();
                int itemNum = Msg.ReadInt32();
                if (itemNum > 0)
                {
                    ItemSrc itemSrc = GameConfig.SrcItemList.CloneItem(itemID, itemNum);
                    if (itemSrc != null)
                    {
                        player.Bag.MyItem.Add(itemSrc);
                    }
                }
            }
            num2 = (int)Msg.ReadInt16();
            for (int j = 0; j < num2; j++)
            {
                int itemID2 = Msg.ReadInt32();
                int itemNum2 = Msg.ReadInt32();
                if (itemNum2 > 0)
                {
                    ItemSrc itemSrc2 = GameConfig.SrcItemList.CloneItem(itemID2, itemNum2);
                    if (itemSrc2 != null)
                    {
                        player.Bag.RecItem.Add(itemSrc2);
                    }
                }
            }
            MessageLogic.SendMsg_2_73(1);
        }
        return result;
    }

    /// <summary>
    /// Vehicle id and time apply only when both leading bytes are 1.
    /// </summary>
    private int DecodeMsg_2_73(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        int num2 = (int)Msg.ReadByte();
        int motoringID = (int)Msg.ReadInt16();
        int motoringTime = Msg.ReadInt32();
        if (num == 1 && num2 == 1)
        {
            Desk.Players[0].MotoringID = motoringID;
            Desk.Players[0].MotoringTime = motoringTime;
        }
        return 0;
    }

    /// <summary>
    /// Item use result. Type 2 carries text from byte 14 onward and only notifies listeners. Type 1
    /// subtracts the used count from the bag before notifying. Other types are ignored.
    /// </summary>
    private int DecodeMsg_2_74(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        int num2 = Msg.ReadInt32();
        int num3 = Msg.ReadInt32();
        int num4 = (int)Msg.ReadByte();
        int targetSite = Msg.ReadInt32();
        string text = string.Empty;
        if (num == 2)
        {
            text = Msg.ReadUTf8String(Msg.MessageSize - 14);
            if (MessageLogic.event_DecodeMsg_2_74 != null)
            {
                MessageLogic.event_DecodeMsg_2_74(num, num2, num3, num4, targetSite, text);
            }
        }
        if (num == 1)
        {
            Desk.Players[0].Bag.AddItem(num2, -num3);
            if (MessageLogic.event_DecodeMsg_2_74 != null)
            {
                MessageLogic.event_DecodeMsg_2_74(num, num2, num3, num4, targetSite, text);
            }
        }
        return 0;
    }

    /// <summary>
    /// Passes a broadcast item or chat use to listeners. The text length is read from the message.
    /// </summary>
    private int DecodeMsg_2_75(MessageDate Msg)
    {
        int siteid = Msg.ReadInt32();
        int uid = Msg.ReadInt32();
        int chatIndex = Msg.ReadInt32();
        int itemID = Msg.ReadInt32();
        int targetSite = Msg.ReadInt32();
        int num = (int)Msg.ReadByte();
        int frmID = Msg.ReadInt32();
        int num2 = Msg.ReadInt32();
        string str = Msg.ReadUTf8String(num2);
        if (MessageLogic.event_DecodeMsg_2_75 != null)
        {
            MessageLogic.event_DecodeMsg_2_75(siteid, uid, chatIndex, itemID, targetSite, num, frmID, num2, str);
        }
        return 0;
    }

    /// <summary>
    /// Purchase result. On success, the price (unit cost times count) is taken from the paying coin
    /// type, and the reward is granted. A reward id of 10000 or more is a coin type offset by
    /// 10000, so 10002 adds to coin type 2; smaller ids are bag items. Result 2 carries error text
    /// from byte 10 onward.
    /// </summary>
    private int DecodeMsg_2_76(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        int itemID = Msg.ReadInt32();
        int num2 = Msg.ReadInt32();
        int coinType = (int)Msg.ReadByte();
        int itemID2 = 0;
        long value = 0L;
        string text = string.Empty;
        if (num == 1)
        {
            itemID2 = Msg.ReadInt32();
            value = Msg.ReadInt64();
            Player player = Desk.Players[0];
            ShopItem shopItemByCointype = ShopConfig.GetShopItemByCointype(GameConfig.ShopList, coinType, itemID);
            if (shopItemByCointype != null)
            {
                player.UpdatePlayerCoin(coinType, 0L - shopItemByCointype.CoinVal * num2, 1);
                if (itemID2 >= 10000)
                {
                    player.UpdatePlayerCoin(itemID2 - 10000, value, 1);
                }
                else
                {
                    player.Bag.AddItem(itemID2, (int)value);
                }
            }
        }
        else if (num == 2)
        {
            text = Msg.ReadUTf8String(Msg.MessageSize - 10);
        }
        if (MessageLogic.event_DecodeMsg_2_76 != null)
        {
            MessageLogic.event_DecodeMsg_2_76(num, itemID, num2, coinType, itemID2, value, text);
        }
        return 0;
    }

    /// <summary>
    /// Exchange result: listeners get all fields, with a text whose length is read from the
    /// message.
    /// </summary>
    private int DecodeMsg_2_77(MessageDate Msg)
    {
        int result = 0;
        byte raw = Msg.ReadByte();
        int num = (int)Msg.ReadByte();
        int fromItemID = Msg.ReadInt32();
        int num2 = (int)Msg.ReadByte();
        long lvalue = Msg.ReadInt64();
        int num3 = Msg.ReadInt32();
        string text = Msg.ReadUTf8String(num3);
        if (MessageLogic.event_DecodeMsg_2_77 != null)
        {
            MessageLogic.event_DecodeMsg_2_77((int)raw, num, fromItemID, num2, lvalue, num3, text);
        }
        velnetraTalkingData.Self.SetUserEvent(UserWant.Duihuan, Desk.Players[0], null, "Duihuan result " + (int)raw);
        return result;
    }

    /// <summary>
    /// Task state update. Only a successful reply with sub-code 1 carries (task id, state) pairs.
    /// Listeners are notified for any successful reply.
    /// </summary>
    private int DecodeMsg_2_80(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        int num2 = 0;
        int num3 = 0;
        int taskID = 0;
        byte b = 0;
        PlayerTask task = Desk.Players[0].Task;
        if (num == 1)
        {
            num2 = (int)Msg.ReadByte();
            if (num2 == 1)
            {
                num3 = (int)Msg.ReadByte();
                for (int i = 0; i < num3; i++)
                {
                    taskID = (int)Msg.ReadInt16();
                    b = Msg.ReadByte();
                    task.SetTaskState(taskID, (int)b);
                }
            }
            if (MessageLogic.event_DecodeMsg_2_80 != null)
            {
                MessageLogic.event_DecodeMsg_2_80();
            }
        }
        return 0;
    }

    /// <summary>
    /// Reconnect info: restores the current room, match, coin type, stake, seat, desk and desk
    /// password, so the UI can return the player to the table.
    /// </summary>
    private int DecodeMsg_2_99(MessageDate Msg)
    {
        Room.currRoomInfo.roomIndex = Msg.ReadInt32();
        Room.currRoomInfo.matchType = Msg.ReadByte();
        Room.currRoomInfo.bsIndex = Msg.ReadInt32();
        Room.currRoomInfo.matchId = Msg.ReadInt32();
        Room.currRoomInfo.coinType = Msg.ReadByte();
        Room.currRoomInfo.diJin = Msg.ReadInt32();
        Room.currRoomInfo.IsInMatch = Msg.ReadByte();
        Desk.Players[0].Siteid = Msg.ReadByte();
        Desk.Players[0].Deskid = Msg.ReadInt32();
        Desk.DeskPwd = Msg.ReadInt32();
        if (MessageLogic.event_DecodeMsg_2_99 != null)
        {
            MessageLogic.event_DecodeMsg_2_99();
        }
        return 0;
    }

    /// <summary>
    /// Chat message decoded by fixed offsets. Chat kind 3 has an extra sender-site byte, which is
    /// turned into a player index. The remainder of the payload is UTF-8 text. The index is 0 for
    /// other kinds.
    /// </summary>
    private int DecodeMsg_3_10(MessageDate Msg)
    {
        int num = 0;
        byte b = 0;
        int num2 = 0;
        int chatIndex = (int)Msg.MessageValue[num];
        num++;
        int bqtype = (int)Msg.MessageValue[num];
        num++;
        num++;
        int itemID = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        int num3 = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        int targetSite = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        if (chatIndex == 3)
        {
            b = Msg.MessageValue[num];
            num++;
            num2 = Desk.GetPlayerIndexBySiteId(b);
        }
        string text = Encoding.UTF8.GetString(Msg.MessageValue, num, (int)Msg.MessageSize - num);
        if (MessageLogic.event_Chat != null)
        {
            MessageLogic.event_Chat(chatIndex, bqtype, num2, itemID, text);
        }
        if (MessageLogic.event_MoreChat != null)
        {
            MessageLogic.event_MoreChat(chatIndex, bqtype, num2, itemID, targetSite, num3, text);
        }
        return 0;
    }

    /// <summary>
    /// Voice or file message: only result 1 is decoded and passed on. The file name length comes
    /// from the message.
    /// </summary>
    private int DecodeMsg_3_11(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        if (num == 1)
        {
            int num2 = Msg.ReadInt32();
            int num3 = (int)Msg.ReadByte();
            byte b = Msg.ReadByte();
            string text = Msg.ReadUTf8String(32);
            int num4 = (int)Msg.ReadInt16();
            string text2 = Msg.ReadUTf8String(num4);
            if (MessageLogic.event_DecodeMsg_3_11 != null)
            {
                MessageLogic.event_DecodeMsg_3_11(num, num2, num3, b, text, text2);
            }
        }
        return 0;
    }

    /// <summary>
    /// Player info refresh for the local player or a desk neighbour. Byte b fixes the sign of the
    /// amount: 1 forces it non-negative and 2 forces it negative, so 500 with b 2 becomes -500.
    /// </summary>
    private int DecodeMsg_3_5(MessageDate Msg)
    {
        Player player = null;
        int num = Msg.ReadInt32();
        int num2 = (int)Msg.ReadByte();
        byte b = Msg.ReadByte();
        long num3 = Msg.ReadInt64();
        if ((num3 > 0L && (int)b == 2) || (num3 < 0L && (int)b == 1))
        {
            num3 = 0L - num3;
        }
        byte b2 = Msg.ReadByte();
        Msg.ReadInt32();
        Msg.ReadInt32();
        int num4 = Msg.ReadInt32();
        int siteIndexBySiteId = Desk.GetSiteIndexBySiteId(b2);
        // The record is applied to the local player when uids match. Otherwise it goes to seat
        // index 1 or 2 if the uid there matches; anything else is logged and dropped before the
        // rest is read.
        if (num4 == Desk.Players[0].Uid)
        {
            player = Desk.Players[0];
        }
        else if (siteIndexBySiteId != 0 && siteIndexBySiteId < 3 && Desk.Players[siteIndexBySiteId].Uid == num4)
        {
            player = Desk.Players[siteIndexBySiteId];
        }
        if (player == null)
        {
            Debug.LogError(string.Concat(new object[]
            {
                " not find uid=",
                num4,
                " player uid=",
                Desk.Players[0].Uid,
                "  sIndex=",
                siteIndexBySiteId,
                " siteid=",
                b2
            }));
            return 0;
        }
        player.chatLevel = Msg.ReadInt32();
        player.playerType = Msg.ReadInt32();
        player.DiBao = Msg.ReadInt64();
        Msg.ReadByte();
        Msg.ReadInt32();
        player.GameWinNum = Msg.ReadInt32();
        player.GameLoseNum = Msg.ReadInt32();
        player.WinNun = Msg.ReadInt64();
        player.LoseNum = Msg.ReadInt64();
        player.m_Coin0 = Msg.ReadInt64();
        player.m_Coin1 = Msg.ReadInt64();
        player.m_Coin2 = Msg.ReadInt64();
        player.m_Coin3 = Msg.ReadInt64();
        player.m_Coin4 = Msg.ReadInt64();
        player.m_Coin5 = Msg.ReadInt64();
        player.m_Coin6 = Msg.ReadInt64();
        player.Title = Msg.ReadInt32();
        Msg.ReadInt64();
        Msg.ReadByte();
        // Type 3 is a recharge confirmation: a system chat line is shown, and event_InputMoney
        // gets the sub-type and signed amount.
        if (num == 3)
        {
            if (MessageLogic.event_Chat != null)
            {
                MessageLogic.event_Chat(1, 1, 0, 3, Constring.strCongzhiOK);
            }
            if (MessageLogic.event_InputMoney != null)
            {
                MessageLogic.event_InputMoney(num2, num3);
            }
        }
        return 0;
    }

    /// <summary>
    /// Full player record after a successful query. It searches every desk seat by uid, so unlike
    /// DecodeMsg_3_5 it is not limited to seats 1 and 2. It then fills stats, coins, head, vip,
    /// signature and bag.
    /// </summary>
    private int DecodeMsg_3_7(MessageDate Msg)
    {
        Player player = null;
        int num = (int)Msg.ReadByte();
        int result;
        if (num == 1)
        {
            Msg.ReadByte();
            byte b = Msg.ReadByte();
            Msg.ReadInt32();
            Msg.ReadInt32();
            int num2 = Msg.ReadInt32();
            int siteIndexBySiteId = Desk.GetSiteIndexBySiteId(b);
            if (num2 == Desk.Players[0].Uid)
            {
                player = Desk.Players[0];
            }
            else
            {
                for (int i = 0; i < Desk.Players.Length; i++)
                {
                    if (Desk.Players[i].m_Uid == num2)
                    {
                        player = Desk.Players[i];
                        break;
                    }
                }
            }
            if (player == null)
            {
                Debug.LogError(string.Concat(new object[]
                {
                    " not find uid=",
                    num2,
                    " player uid=",
                    Desk.Players[0].Uid,
                    "  sIndex=",
                    siteIndexBySiteId,
                    " siteid=",
                    (int)b
                }));
                return 0;
            }
            player.chatLevel = Msg.ReadInt32();
            player.playerType = Msg.ReadInt32();
            player.DiBao = Msg.ReadInt64();
            Msg.ReadByte();
            Msg.ReadInt32();
            player.GameWinNum = Msg.ReadInt32();
            player.GameLoseNum = Msg.ReadInt32();
            player.WinNun = Msg.ReadInt64();
            player.LoseNum = Msg.ReadInt64();
            player.m_Coin0 = Msg.ReadInt64();
            player.m_Coin1 = Msg.ReadInt64();
            player.m_Coin2 = Msg.ReadInt64();
            player.m_Coin3 = Msg.ReadInt64();
            player.m_Coin4 = Msg.ReadInt64();
            player.m_Coin5 = Msg.ReadInt64();
            player.m_Coin6 = Msg.ReadInt64();
            player.Title = Msg.ReadInt32();
            Msg.ReadInt64();
            Msg.ReadByte();
            player.TouX = Msg.ReadInt32();
            player.Usex = Msg.ReadByte();
            int num3 = (int)Msg.ReadInt16();
            if (num3 > 0)
            {
                player.Newhead = player.m_Uid + "_" + num3;
            }
            else
            {
                player.Newhead = string.Empty;
            }
            player.VipLevel = Msg.ReadInt32();
            player.KingHuKG = Msg.ReadInt32();
            string text = Msg.ReadUTf8String(120);
            // The signature is stored only for other players, cut at the first zero character. The
            // local player keeps the one from DecodeMsg_1_1.
            if (player.PlayerIndex != 0)
            {
                int num4 = text.IndexOf('\0', 0);
                if (num4 >= 0)
                {
                    player.Autograph = text.Substring(0, num4);
                }
                else
                {
                    player.Autograph = text;
                }
            }
            int num5 = 0;
            int num6 = 0;
            player.Bag.MyItem.Clear();
            player.Bag.RecItem.Clear();
            num5 = (int)Msg.ReadInt16();
            for (int i = 0; i < num5; i++)
            {
                int itemID = Msg.ReadInt32();
                int itemNum = Msg.ReadInt32();
                if (itemNum > 0)
                {
                    ItemSrc itemSrc = GameConfig.SrcItemList.CloneItem(itemID, itemNum);
                    if (itemSrc != null)
                    {
                        player.Bag.MyItem.Add(itemSrc);
                    }
                }
            }
            num6 = (int)Msg.ReadInt16();
            for (int j = 0; j < num6; j++)
            {
                int itemID2 = Msg.ReadInt32();
                int itemNum2 = Msg.ReadInt32();
                if (itemNum2 > 0)
                {
                    ItemSrc itemSrc2 = GameConfig.SrcItemList.CloneItem(itemID2, itemNum2);
                    if (itemSrc2 != null)
                    {
                        player.Bag.RecItem.Add(itemSrc2);
                    }
                }
            }
            if (MessageLogic.event_DecodeMsg_3_7 != null)
            {
                MessageLogic.event_DecodeMsg_3_7(num, player);
            }
            // Desk listeners hear about the change through OnDeskPlayerChangeInfo, which passes it
            // on only while connected.
            if (player.Uid == num2)
            {
                MessageLogic.OnDeskPlayerChangeInfo(player, 1);
            }
            result = 0;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Passes three values straight to listeners.
    /// </summary>
    private int DecodeMsg_3_8(MessageDate Msg)
    {
        int num = (int)Msg.ReadByte();
        int num2 = Msg.ReadInt32();
        int num3 = Msg.ReadInt32();
        if (MessageLogic.event_DecodeMsg_3_8 != null)
        {
            MessageLogic.event_DecodeMsg_3_8(num, num2, num3);
        }
        return 0;
    }

    /// <summary>
    /// Reads and discards the fields, so the message is consumed with no effect.
    /// </summary>
    private int DecodeMsg_3_6(MessageDate Msg)
    {
        Msg.ReadInt32();
        Msg.ReadByte();
        Msg.ReadByte();
        Msg.ReadInt64();
        Msg.ReadInt64();
        return 0;
    }

    /// <summary>
    /// Desk enter or leave result. Sit codes 1, 3, 4 and 6 store seat, desk, password and rate, and
    /// a desk id of 0 with site 0 is reported as type 5. Leave codes 2, 7, 8 and 9 are stored for
    /// G_SuanFenOverState, and the local seat and desk are reset. A non-1 result is an error with
    /// text.
    /// </summary>
    private int DecodeMsg_3_1(MessageDate Msg)
    {
        byte b = 0;
        int deskid = 0;
        int deskPwd = 0;
        int baseRate = 0;
        byte b2 = 0;
        int num = (int)Msg.ReadByte();
        string text = string.Empty;
        if (num == 1)
        {
            b2 = Msg.ReadByte();
            b = Msg.ReadByte();
            deskid = Msg.ReadInt32();
            deskPwd = Msg.ReadInt32();
            baseRate = Msg.ReadInt32();
            if (b2 == 1 || b2 == 3 || b2 == 4 || b2 == 6)
            {
                Desk.Players[0].Siteid = b;
                Desk.Players[0].Deskid = deskid;
                Desk.Deskid = deskid;
                Desk.DeskPwd = deskPwd;
                Desk.BaseRate = baseRate;
                if (Desk.Players[0].Deskid > 0)
                {
                    Desk.Players[0].State = 10;
                }
                if (deskPwd > 0)
                {
                    Desk.DeskType = 1;
                }
                else
                {
                    Desk.DeskType = 0;
                }
                // Site 0 with desk 0 means no desk was assigned, which is reported as type 5. The
                // leave code is reset only on a real seat assignment.
                if (b == 0 && deskid == 0)
                {
                    this.OnDeskChange(5, string.Empty);
                }
                else
                {
                    this.OnDeskChange(1, string.Empty);
                    MessageLogic.SuanFenOverSend3_1 = 0;
                }
                if (Desk.DeskType == 1)
                {
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "baofang ok");
                }
                else
                {
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], Room.GetCurrRoomType(), "indesk ok");
                }
            }
            else if (b2 == 2 || b2 == 7 || b2 == 8 || b2 == 9)
            {
                MessageLogic.SuanFenOverSend3_1 = (int)b2;
                if (Desk.DeskType == 1)
                {
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Baofang, Desk.Players[0], Room.GetCurrRoomType(), "out baofang");
                }
                else
                {
                    velnetraTalkingData.Self.SetUserEvent(UserWant.Game, Desk.Players[0], Room.GetCurrRoomType(), "out desk");
                }
                Desk.DeskType = 0;
                this.OnDeskChange(4, string.Empty);
                Desk.Players[0].State = 0;
                Desk.Deskid = 0;
                Desk.Players[0].Siteid = 0;
                Desk.Players[0].Deskid = 0;
                Desk.DeskPwd = 0;
                // Clearing all three seat flags empties the other seats in Desk.
                bool[] array = new bool[3];
                for (int i = 0; i < array.Length; i++)
                {
                    array[i] = false;
                }
                Desk.Update_deskPlayer(array);
            }
        }
        else
        {
            text = Msg.ReadString(Encoding.UTF8);
            this.OnDeskChange(100, text);
        }
        return 0;
    }

    /// <summary>
    /// Desk snapshot: desk id, base rate, coin rate and owner, two skipped bytes, then a count of
    /// player records. Each record begins with its site byte, which is read here to pick the seat
    /// and read again by Bytes2PlayerInfo as Siteid. Seats not in the list are marked empty when
    /// Desk.Update_deskPlayer runs.
    /// </summary>
    private int DecodeMsg_3_3(MessageDate Msg)
    {
        int num = 0;
        Player[] deskPlayer = Desk.Players;
        int[] array = new int[3];
        bool[] array2 = new bool[3];
        Desk.Deskid = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        Desk.BaseRate = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        Desk.CoinRate = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        Desk.Owner = BitConverter.ToInt32(Msg.MessageValue, num);
        num += 4;
        num++;
        num++;
        byte b = Msg.MessageValue[num];
        num++;
        if (b > 0)
        {
            for (int i = 0; i < array.Length; i++)
            {
                array[i] = 255;
                array2[i] = false;
            }
            for (int j = 0; j < (int)b; j++)
            {
                byte siteid = Msg.MessageValue[num];
                array[j] = Desk.GetSiteIndexBySiteId(siteid);
                array2[array[j]] = true;
                int num2 = MessageLogic.Bytes2PlayerInfo(Msg.MessageValue, num, deskPlayer[array[j]]);
                num += num2;
            }
        }
        Desk.Update_deskPlayer(array2);
        return 0;
    }

    private int DecodeMsg_4_1(MessageDate Msg)
    {
        return 0;
    }

    /// <summary>
    /// Defaults the coin type to 2.
    /// </summary>
    public static int chongzhi(int money)
    {
        return MessageLogic.chongzhi(money, 2);
    }

    /// <summary>
    /// Starts a recharge. It returns 1 when not logged in, 0 after handing off to the web page, and
    /// -1 after starting the native purchase or opening the recharge URL. The key comes from
    /// GameSDK.GetInputMoneyKey over userid, sp and amount.
    /// </summary>
    public static int chongzhi(int money, int cointype)
    {
        if (!MessageLogic.MyGameInfo.IsLogin)
        {
            return 1;
        }
        string inputMoneyKey = GameSDK.GetInputMoneyKey(MessageLogic.MyGameInfo.userid + MessageLogic.MyGameInfo.sp.ToString() + money.ToString());
        if (GameSDK.IsWebPlayer())
        {
            Application.ExternalCall("inputmoney2", new object[]
            {
                MessageLogic.MyGameInfo.userid,
                MessageLogic.MyGameInfo.sp,
                money,
                inputMoneyKey,
                GameConfig.GameId,
                cointype
            });
            return 0;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            MessageLogic._iosIapManagerByCoinType(MessageLogic.MyGameInfo.uid, MessageLogic.MyGameInfo.sp, money, GameConfig.GameId, cointype);
        }
        else
        {
            GameSDK.OpenNewURL(string.Concat(new object[]
            {
                GameConfig.URL_InputMoney,
                "?userid=",
                MessageLogic.MyGameInfo.userid,
                "&sp=",
                MessageLogic.MyGameInfo.sp,
                "&uid=",
                MessageLogic.MyGameInfo.uid,
                "&money=",
                money,
                "&key=",
                inputMoneyKey,
                "&gameid=",
                GameConfig.GameId,
                "&ctype=",
                cointype
            }));
        }
        return -1;
    }

    /// <summary>
    /// Handles the native purchase callback: '_'-separated parts holding an amount, an order id or
    /// message, and optionally a coin type. Amount "0" shows the second part as a tip. Otherwise,
    /// an order id longer than 2 characters is reported with a signed query, and a shorter one
    /// falls back to the recharge URL. The coin type defaults to 2 when there is no third part.
    /// </summary>
    private void StartIPhonePayCallBack(string info)
    {
        string[] array = info.Split(new char[]
        {
            '_'
        });
        string text = array[0];
        string text2 = array[1];
        if (!text.Equals("0"))
        {
            if (text2.Length > 2)
            {
                // The signature is an MD5 over uid, amount, order id, game id and a constant
                // suffix, passed as the key parameter.
                string text3 = GameMath.getMd5Hash(string.Concat(new object[]
                {
                    MessageLogic.MyGameInfo.uid,
                    text.ToString(),
                    text2,
                    GameConfig.GameId,
                    "YOUR_PAY_CALLBACK_SECRET"
                }));
                string url;
                if (array.Length <= 2)
                {
                    url = string.Concat(new object[]
                    {
                        "http://www.gamehall.example/Mobile/charge/iphoneBack.html?uid=",
                        MessageLogic.MyGameInfo.uid,
                        "&money=",
                        text,
                        "&orderid=",
                        text2,
                        "&gameid=",
                        GameConfig.GameId,
                        "&key=",
                        text3,
                        "&ctype=",
                        2
                    });
                }
                else
                {
                    url = string.Concat(new object[]
                    {
                        "http://www.gamehall.example/Mobile/charge/iphoneBack.html?uid=",
                        MessageLogic.MyGameInfo.uid,
                        "&money=",
                        text,
                        "&orderid=",
                        text2,
                        "&gameid=",
                        GameConfig.GameId,
                        "&key=",
                        text3,
                        "&ctype=",
                        array[2]
                    });
                }
                MessageLogic.instance.StartCoroutine(GameWWW.VelnetraWWW(url, null, 10, 10f, 0f, null, null));
            }
            else
            {
                string inputMoneyKey = GameSDK.GetInputMoneyKey(MessageLogic.MyGameInfo.userid + MessageLogic.MyGameInfo.sp.ToString() + text.ToString());
                if (array.Length <= 2)
                {
                    MessageLogic._iosOpenURL(string.Concat(new object[]
                    {
                        GameConfig.URL_InputMoney,
                        "?userid=",
                        MessageLogic.MyGameInfo.userid,
                        "&sp=",
                        MessageLogic.MyGameInfo.sp,
                        "&uid=",
                        MessageLogic.MyGameInfo.uid,
                        "&money=",
                        text,
                        "&key=",
                        inputMoneyKey,
                        "&gameid=",
                        GameConfig.GameId,
                        "&ctype=",
                        2
                    }));
                }
                else
                {
                    MessageLogic._iosOpenURL(string.Concat(new object[]
                    {
                        GameConfig.URL_InputMoney,
                        "?userid=",
                        MessageLogic.MyGameInfo.userid,
                        "&sp=",
                        MessageLogic.MyGameInfo.sp,
                        "&uid=",
                        MessageLogic.MyGameInfo.uid,
                        "&money=",
                        text,
                        "&key=",
                        inputMoneyKey,
                        "&gameid=",
                        GameConfig.GameId,
                        "&ctype=",
                        array[2]
                    }));
                }
            }
        }
        else
        {
            UIManage.Self.GetFrm<UIFrmGirlTips>().Show(2, text2, 1);
        }
    }

    /// <summary>
    /// Fetches url up to 3 times, stopping at the first non-empty response. Exceptions from reading
    /// the text count as a failed try.
    /// </summary>
    private IEnumerator inputbackcall(string url)
    {
        int count = 0;
        while (count < 3)
        {
            WWW www = new WWW(url);
            yield return www;
            try
            {
                if (www.text.Length > 0)
                {
                    break;
                }
            }
            catch (Exception)
            {
            }
            count++;
        }
        yield break;
    }

    /// <summary>
    /// Treats uids up to 100000 as trial accounts, which is a wider range than the 10000 threshold
    /// used for saving credentials.
    /// </summary>
    public static bool IsTryPlayer()
    {
        return Desk.Players[0].Uid <= 100000;
    }

    /// <summary>
    /// Set in Awake. Static helpers rely on it to start coroutines, so calling them before Awake
    /// fails.
    /// </summary>
    public static MessageLogic instance;

    public static MyInifo MyGameInfo = new MyInifo();

    public static AccountListInfo AccountList = new AccountListInfo();

    public static string SpMyHeadURL = string.Empty;

    public static int inputMoneyRate = 100;

    public static int inputmoney5Rate = 100;

    public static int MinSaveMoney = 1000000;

    public static int MinPutoutMoney = 500000;

    /// <summary>
    /// Login state: 0 idle, 1 hall login in progress, 2 hall login done, 3 game login done, 100
    /// failed. Login_server_sp starts only from 0 or 100, and SendMsg_2_1 requires 2.
    /// </summary>
    public static int m_LoginState = 0;

    /// <summary>
    /// Server time. It is advanced by Timer_Onsecond only while positive, and replaced by login and
    /// keep-alive replies.
    /// </summary>
    public static int Time_Server = 0;

    public static bool IsKick = false;

    private static int SuanFenOverSend3_1 = 0;

    public static bool IsInSuanFen = false;

    public static bool IsInGameing = false;

    /// <summary>
    /// Keep-alive sequence number; Clear resets it to 0.
    /// </summary>
    private ushort KeepLiveCount = 0;

    private int GamePort = 0;

    /// <summary>
    /// Connect results are handed from the socket callbacks to Update: 0 none, 1 connected, 2
    /// failed. loginsocketresult covers the hall socket and gamesocketresult the game socket.
    /// </summary>
    private int loginsocketresult = 0;

    private int gamesocketresult = 0;

    private long AwakeTime = 0L;

    /// <summary>
    /// socketState 1 means a connect succeeded and the drop check is armed. isInitiativeClose marks
    /// closes made through CloseSocket, which must not be reported as drops.
    /// </summary>
    public static int socketState = 0;

    public static bool isInitiativeClose = false;

    /// <summary>
    /// Games scored since the last prize-cycle reset; OnGameSuanFen and DecodeMsg_2_50 maintain it.
    /// </summary>
    private static int PlayGameNum = 0;

    public static bool IsHidden_InputPanel = false;

    public static bool IsHidden_AwardPanel = false;

    public static bool IsShowAd = false;

    /// <summary>
    /// Two game-server addresses as integers, filled by DecodeMsg_1_1 and turned into strings in
    /// Load_Level.
    /// </summary>
    private int[] GameIP = new int[2];

    /// <summary>
    /// Set at the end of Start's setup and cleared after start arguments are processed;
    /// Ie_GetStartArg waits on it.
    /// </summary>
    public static bool IsStart = false;
}
