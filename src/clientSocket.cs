// The TCP client: connects, sends MessageDate frames and queues whole received frames for pre_Decode (main thread).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

public class clientSocket
{
	public delegate void CloseHandle(clientSocket s);
	public delegate void SocketErrorHandle(clientSocket s, string error);
	public delegate void ConnectedHandle(clientSocket s, bool connected);

	public class StateObject
	{
		public long totalBytesRead;
		public long totalBytesWrite;
	}

	/// <summary>
	/// Milliseconds that SockConnect waits for the connect, shared by every instance; when it runs
	/// out, a TimeoutException goes to Fail and so to SocketError.
	/// </summary>
	public static int ConnectTimeOut = 5000;
	public event ConnectedHandle ConnectFinish;
	public event CloseHandle SocketClose;
	public event SocketErrorHandle SocketError;
	public int Count;
	public readonly int MyIndex;
	public readonly StateObject StateObj = new StateObject();
	private readonly string ip;
	private readonly int port;
	private TcpClient client;
	private NetworkStream stream;
	/// <summary>
	/// Volatile because the receive thread reads it while other threads clear it; Receive uses it
	/// to tell a deliberate close from a failure.
	/// </summary>
	private volatile bool connected;
	private readonly ConcurrentQueue<MessageDate> received = new ConcurrentQueue<MessageDate>();

	public clientSocket(string ip, int port, int index)
	{
		this.ip = ip;
		this.port = port;
		MyIndex = index;
	}

	public bool Connected { get { return connected; } }

	public void SockConnect()
	{
		try
		{
			client = new TcpClient();
			// Wait blocks the calling thread; a refused connect arrives wrapped in an
			// AggregateException, and Fail reports the innermost message.
			if (!client.ConnectAsync(ip, port).Wait(ConnectTimeOut)) throw new TimeoutException("connect " + ip + ":" + port + " timed out");
			stream = client.GetStream();
			connected = true;
			// The reader starts only once stream is set, and it runs as a background thread so it
			// does not keep the process alive.
			new Thread(Receive) { IsBackground = true }.Start();
		}
		catch (Exception e)
		{
			Fail(e);
		}
	}

	public void SockAsyncConnect()
	{
		System.Threading.Tasks.Task.Run(() =>
		{
			SockConnect();
			// Runs on a pool thread, so ConnectFinish fires off the caller's thread; after a
			// failure it reports false, and SocketError has already fired.
			if (ConnectFinish != null) ConnectFinish(this, connected);
		});
	}

	private void Receive()
	{
		try
		{
			while (true)
			{
				MessageDate m = MessageDate.ReadFrom(stream);
				// Counts the header and body bytes of each frame.
				Interlocked.Add(ref StateObj.totalBytesRead, MessageDate.HeadSize + m.MessageSize);
				received.Enqueue(m);
			}
		}
		catch (Exception e)
		{
			// DisConnect cleared the flag before closing, so a read broken by our own close ends
			// with no event.
			if (!connected) return;
			// The server ending the stream is reported as SocketClose rather than as an error.
			if (e is EndOfStreamException)
			{
				DisConnect();
				if (SocketClose != null) SocketClose(this);
			}
			else Fail(e);
		}
	}

	private void Fail(Exception e)
	{
		DisConnect();
		if (SocketError != null) SocketError(this, e.GetBaseException().Message);
	}

	public MessageDate pre_Decode()
	{
		MessageDate m;
		// Null means nothing is queued; each call takes at most one frame, in arrival order.
		return received.TryDequeue(out m) ? m : null;
	}

	public void SendMessage(MessageDate msg)
	{
		byte[] b = msg.ToBytes();
		try
		{
			// The lock keeps frames from two sending threads from interleaving on the wire.
			lock (stream) stream.Write(b, 0, b.Length);
			Interlocked.Add(ref StateObj.totalBytesWrite, b.Length);
		}
		catch (Exception e)
		{
			Fail(e);
		}
	}

	public void DisConnect()
	{
		// Cleared before Close so that the receive thread, whose read then fails, returns quietly.
		connected = false;
		if (client != null) client.Close();
	}
}
