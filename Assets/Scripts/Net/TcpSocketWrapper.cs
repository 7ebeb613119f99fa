using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// SocketWrapper over TCP. A background thread reads frames off the stream; frames written before
/// the connection opens, or without flush, are held and sent with the next flush.
/// </summary>
public class TcpSocketWrapper : SocketWrapper
{
	private readonly object sendLock = new object();
	private readonly MemoryStream unsent = new MemoryStream();
	private TcpClient client;
	private NetworkStream stream;
	private volatile bool connected;
	private string host;
	private int port;

	public override bool Connected
	{
		get { return connected; }
	}

	/// <summary>
	/// The host and port this socket was set up for.
	/// </summary>
	public HostAndPort ConnectToHost
	{
		get
		{
			HostAndPort hostAndPort = new HostAndPort();
			hostAndPort.host = host;
			hostAndPort.port = port;
			return hostAndPort;
		}
	}

	/// <summary>
	/// Connects; false when the server cannot be reached.
	/// </summary>
	public bool setupSocket(string host, int port)
	{
		this.host = host;
		this.port = port;
		TcpClient newClient = new TcpClient();
		try
		{
			newClient.NoDelay = true;
			newClient.Connect(host, port);
		}
		catch (SocketException)
		{
			newClient.Close();
			return false;
		}
		lock (sendLock)
		{
			client = newClient;
			stream = newClient.GetStream();
			connected = true;
		}
		Thread receiver = new Thread(ReceiveLoop);
		receiver.IsBackground = true;
		receiver.Name = "TcpSocketWrapper " + host + ":" + port;
		receiver.Start(stream);
		WriteFrame(new byte[0], true);
		return true;
	}

	private void ReceiveLoop(object from)
	{
		NetworkStream input = (NetworkStream)from;
		try
		{
			PacketType type;
			byte[] body;
			while (PacketCodec.ReadFrame(input, out type, out body))
			{
				OnFrame(type, body);
			}
		}
		catch (IOException)
		{
		}
		catch (System.ObjectDisposedException)
		{
		}
		catch (System.InvalidOperationException) when (!input.CanRead)
		{
			// The stream this side closed (Close while a read waits).
		}
		catch (System.Exception e)
		{
			UnityEngine.Debug.LogError("receive stopped: " + e);
		}
		connected = false;
		OnClosed();
	}

	protected override void WriteFrame(byte[] frame, bool flush)
	{
		lock (sendLock)
		{
			unsent.Write(frame, 0, frame.Length);
			if (!flush || stream == null || unsent.Length == 0)
			{
				return;
			}
			try
			{
				stream.Write(unsent.GetBuffer(), 0, (int)unsent.Length);
			}
			catch (IOException)
			{
				connected = false;
			}
			catch (System.ObjectDisposedException)
			{
				connected = false;
			}
			unsent.SetLength(0);
		}
	}

	public void closeSocket()
	{
		lock (sendLock)
		{
			connected = false;
			if (client != null)
			{
				client.Close();
			}
			client = null;
			stream = null;
		}
		OnClosed();
	}

	public override void Close()
	{
		closeSocket();
	}
}
