/*
 * Keeps one shared game connection in the static Socket. It also holds the uid and token that
 * InitMessageHead stamps into every outgoing packet header. Connections are made either
 * synchronously (connectLoginServer over ConnectServer) or asynchronously (AsyncConnectLoginServer
 * over a SecketAdds instance). Both try a shuffled list of login addresses first, then the backup
 * list in its given order. The endpoint must be set through SetNewConnect before ConnectServer,
 * and SetMessageUid/SetMessageToken must run before headers are built. Each frame, pre_Decode
 * passes at most one received message to event_MessageArrivaled, and a closed socket is reported
 * through event_Socket_Close with code 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public delegate void Event_Socket_ConnectResult(clientSocket socket, bool connected);
public delegate void Event_Socket_Close(int code);
public delegate void Event_MessageArrivaled(MessageDate msg);

public delegate void CallBack_Socket_ConnectResult(clientSocket socket, bool connected);
public static class MessageManage
{
    // 消息死令
    public static int MessageUid = 0;
    // 消息令牌
    private static int MessageToken = 0;
    // 已经发送封包次数
    private static int SendMessageCount = 0;
    private static string Ip;
    private static int Port;
    private static int SocketKey;

    /// <summary>
    /// Counts consecutive SendMessage calls made while disconnected; a successful send resets it to
    /// zero.
    /// </summary>
    private static int msgErrCount = 0;

    /// <summary>
    /// 设置连接结果
    /// </summary>
    public static Event_Socket_ConnectResult ConnectResult = null;

    /// <summary>
    /// 连接关闭
    /// </summary>
    public static event Event_Socket_Close event_Socket_Close = null;
    // 消息到达
    public static event Event_MessageArrivaled event_MessageArrivaled = null;

    /// <summary>
    /// 判断是否已经连接上了
    /// </summary>
    public static bool IsConnected
    {
        get
        {
            // A missing socket counts as disconnected, so callers need not check Socket for null
            // first.
            if (Socket == null)
            {
                return false;
            }

            return Socket.Connected;
        }
    }

    public static clientSocket Socket = null;

    /// <summary>
    /// 清理
    /// </summary>
    public static void Clear()
    {
        // Resets the endpoint and counters, but subscribers to the two static events stay
        // attached.
        if (Socket != null)
        {
            CloseSocket();
        }

        Socket = null;
        MessageUid = 0;
        MessageToken = 0;
        SendMessageCount = 0;
        Ip = string.Empty;
        Port = 0;
        SocketKey = 0;
    }

    public static void SetNewConnect(string IP, int port, int Index)
    {
        Ip = IP;
        Port = port;
        SocketKey = Index;     
    }

    public static void SetMessageUid(int Uid)
    {
        MessageUid = Uid;
    }

    public static void SetMessageToken(int Token)
    {
        MessageToken = Token;
    }

    /// <summary>
    /// 连接服务器，其中包含了设置连接事件的功能
    /// </summary>
    /// <returns>是否连接上了</returns>
    public static bool ConnectServer()
    {
        if (!IsConnected)
        {
            // The old socket's handlers are removed before it is disconnected, so dropping it does
            // not raise event_Socket_Close for listeners.
            if (Socket != null)
            {
                Socket.SocketClose -= new clientSocket.CloseHandle(Socket_SocketClose);
                Socket.SocketError -= new clientSocket.SocketErrorHandle(Socket_SocketError);
                Socket.DisConnect();
            }
            Socket = new clientSocket(Ip, Port, SocketKey);
        }

        // An already-connected socket returns early, so its handlers are not subscribed twice.
        if (Socket.Connected)
        {
            return true;
        }

        // Handlers are attached after SockConnect returns, whether or not the connect succeeded.
        Socket.SockConnect();
        Socket.SocketClose += new clientSocket.CloseHandle(Socket_SocketClose);
        Socket.SocketError += new clientSocket.SocketErrorHandle(Socket_SocketError);

        return IsConnected;
    }

    public static void ConnectServerAsync(List<string> adds, int port, int index, Event_Socket_ConnectResult connectResult, CallBack_Socket_ConnectResult callBack)
    {
        SecketAdds mSecketAdds = new SecketAdds();
        mSecketAdds.ConnectSecketAdds(adds, port, index, connectResult, callBack);
    }

    private static void Socket_DataArrivaled2(clientSocket socket, string log)
    {

    }

    /// <summary>
    /// 连接登陆服务器，使用随机策略，以实现负载均衡。
    /// 说明，正常情况下IP应该有一个个数大于等于2.
    /// </summary>
    /// <param name="LoginIP">登陆IP</param>
    /// <param name="LoginPort">登陆绑定的端口</param>
    /// <returns></returns>
    public static bool connectLoginServer(string[] LoginIP, string[] LoginIpBak, int LoginPort)
    {
        int iselect = 0;
        int iconnum = LoginIP.Length;
        List<string> connips = new List<string>();
        int[] index = new int[iconnum];
        // 创建索引
        for (int i = 0; i < iconnum; ++i)
        {
            index[i] = i;
        }

        // 进行随机交换
        for (int i = 0; i < iconnum; ++i)
        {
            // One random swap per address, each picking two indices from 0-99 modulo the count;
            // with three addresses, for example, draws 7 and 2 swap positions 1 and 2. An empty
            // primary list skips both loops.
            int newindex = UnityEngine.Random.Range(0, 100) % iconnum;
            int oldindex = UnityEngine.Random.Range(0, 100) % iconnum;
            int itemp = index[newindex];
            index[newindex] = index[oldindex];
            index[oldindex] = itemp;
        }

        for (int i = 0; i < iconnum; i++)
        {
            connips.Add(LoginIP[index[i]]);
        }

        // Backup addresses are appended unshuffled after the shuffled primaries; this path needs a
        // non-null backup array.
        for (int i = 0; i < LoginIpBak.Length; i++)
        {
            connips.Add(LoginIpBak[i]);
        }

        while (!IsConnected && iselect < connips.Count)
        {
            try
            {
                // The index advances before the connect attempt, so an exception from one address
                // moves the loop on to the next instead of retrying the same one.
                SetNewConnect(connips[iselect], LoginPort, 1);
                iselect++;
                ConnectServer();
                if (IsConnected)
                {
                    break;
                }
            }
            catch (System.Exception)
            {
            }
        }

        return IsConnected;
    }

    public static void AsyncConnectLoginServer(string[] LoginIP, string[] LoginIpBak, int LoginPort, int socketindex, CallBack_Socket_ConnectResult result)
    {
        int iconnum = LoginIP.Length;
        List<string> connips = new List<string>();
        int[] index = new int[iconnum];
        // 创建索引
        for (int i = 0; i < iconnum; ++i)
        {
            index[i] = i;
        }

        // 进行随机交换
        for (int i = 0; i < iconnum; ++i)
        {
            int newindex = UnityEngine.Random.Range(0, 100) % iconnum;
            int oldindex = UnityEngine.Random.Range(0, 100) % iconnum;
            int itemp = index[newindex];
            index[newindex] = index[oldindex];
            index[oldindex] = itemp;
        }

        for (int i = 0; i < iconnum; i++)
        {
            connips.Add(LoginIP[index[i]]);
        }

        // Unlike the synchronous path, a null backup list is allowed here.
        if (LoginIpBak != null)
        {
            for (int i = 0; i < LoginIpBak.Length; i++)
            {
                connips.Add(LoginIpBak[i]);
            }
        }

        // Socket_ConnectFinish is passed as the result handler, and SecketAdds calls it before the
        // caller's callback, so Socket is already set when the callback runs.
        ConnectServerAsync(connips, LoginPort, socketindex, new Event_Socket_ConnectResult(Socket_ConnectFinish), result);
    }

    private static void Socket_ConnectFinish(clientSocket socket, bool connected)
    {
        // Stores the socket even on failure, so after a failed run Socket holds the last socket
        // tried.
        Socket = socket;
    }


    private static void Socket_SocketClose(clientSocket socket)
    {
        if (event_Socket_Close != null)
        {
            event_Socket_Close(0);
        }
    }

    private static void Socket_SocketError(clientSocket socket, string Error)
    {
    }

    /// <summary>
    /// 处理各种消息，一帧执行一次
    /// 处理方式尽量设置为不占用过多的cpu资源，由于存在网络消息即便很大的封包也是很快就能接受的
    /// 所以这里一帧只做1个包的处理，其余封包转入下一帧执行
    /// </summary>
    public static void pre_Decode()
    {
        int iCount = 0;

        if (Socket != null)
        // 如果已经获得数据，则解析数据到buff中
        {
            // The loop stops after the first message, so one packet is dispatched per call and the
            // rest wait for later calls; Socket is rechecked because a handler may clear it.
            for (MessageDate msg = Socket.pre_Decode(); msg != null && Socket != null; msg = Socket.pre_Decode())
            {  // 将一个Message消息包交给Game来处理
                if (event_MessageArrivaled != null) event_MessageArrivaled(msg);

                if (++iCount >= 1)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 初始化封包的存储空间，并帖上有用的信息
    /// </summary>
    /// <param name="Msg">封包对象</param>
    /// <param name="cmd">命令</param>
    /// <param name="scmd">子命令</param>
    public static void InitMessageHead(MessageDate Msg, ushort cmd, ushort scmd)
    {
        // The current uid and token are copied into the header along with a fixed 1024, so both
        // must be set before packets are built.
        Msg.InitMessageHead(cmd, scmd, 1024, MessageUid, MessageToken);
    }

    /// <summary>
    /// 发送封包
    /// </summary>
    /// <param name="msg">封包对象</param>
    public static int SendMessage(MessageDate msg)
    {
        // Returns -1 without sending when disconnected and 0 once the message is handed to the
        // socket; the socket's own send result is not checked.
        if (!IsConnected)
        {
            msgErrCount++;
            return -1;
        }

        msgErrCount = 0;
        Socket.SendMessage(msg);
        SendMessageCount++;

        return 0;
    }

    /// <summary>
    /// 关闭网络连接Socket
    /// </summary>
    public static void CloseSocket()
    {
        if (Socket != null)
        {
            Socket.DisConnect();
        }
    }

    public static string GetSendAndRevSize()
    {
        // Reads the socket's cumulative byte counters, so a socket must exist.
        return " totalBytesWrite =" + Socket.StateObj.totalBytesWrite.ToString() + "  totalBytesRead =" + Socket.StateObj.totalBytesRead.ToString();
    }

    /// <summary>
    /// Walks an address list in order for one asynchronous connect. Each attempt's clientSocket
    /// carries its list position in Count, and a failure moves to the next position until the list
    /// runs out.
    /// </summary>
    public class SecketAdds
    {
        /// <summary>
        /// 设置连接结果
        /// </summary>
        public Event_Socket_ConnectResult ConnectResult = null;
        public CallBack_Socket_ConnectResult ConnectCallBack = null;
        public clientSocket mSocket = null;
        private List<string> mAdds = null;
        private int mPort;
        private int socketIndex;

        public SecketAdds()
        {

        }

        public void ConnectSecketAdds(List<string> adds, int port, int index, Event_Socket_ConnectResult callResult, CallBack_Socket_ConnectResult CallBack)
        {
            mAdds = adds;
            mPort = port;
            ConnectResult = callResult;
            ConnectCallBack = CallBack;
            socketIndex = index;
            // The list must hold at least one address, since the first attempt reads position 0.
            Connect(mAdds[0], mPort, socketIndex, 0);
        }

        private void Connect(string adds, int port, int index, int count)
        {
            clientSocket socket = new clientSocket(adds, port, index);
            mSocket = socket;
            socket.Count = count;
            // The completion handler is subscribed before the connect starts, so a completion
            // raised during SockAsyncConnect still reaches it.
            socket.ConnectFinish += new clientSocket.ConnectedHandle(socket_ConnectFinish);
            socket.SockAsyncConnect();
            socket.SocketClose += new clientSocket.CloseHandle(MessageManage.Socket_SocketClose);
            socket.SocketError += new clientSocket.SocketErrorHandle(MessageManage.Socket_SocketError);
        }

        private void socket_ConnectFinish(clientSocket socket, bool Connected)
        {
            if (Connected)
            {
                if (ConnectResult != null)
                {
                    ConnectResult(socket, Connected);
                }

                if (this.ConnectCallBack != null)
                {
                    ConnectCallBack(socket, Connected);
                }
            }
            else
            {
                // With three addresses, failures at Count 0 and 1 move on to positions 1 and 2; a
                // failure at Count 2 fails the 2 < 2 test and is reported to both callbacks.
                if (socket.Count < mAdds.Count - 1)
                {
                    // The failed socket's close and error handlers are removed before DisConnect,
                    // so abandoning it does not raise event_Socket_Close.
                    socket.SocketClose -= new clientSocket.CloseHandle(MessageManage.Socket_SocketClose);
                    socket.SocketError -= new clientSocket.SocketErrorHandle(MessageManage.Socket_SocketError);
                    socket.DisConnect();
                    Connect(mAdds[socket.Count + 1], mPort, socketIndex, socket.Count + 1);
                }
                else
                {
                    if (ConnectResult != null)
                    {
                        ConnectResult(socket, Connected);
                    }

                    if (this.ConnectCallBack != null)
                    {
                        ConnectCallBack(socket, Connected);
                    }
                }
            }
        }
    }
}
