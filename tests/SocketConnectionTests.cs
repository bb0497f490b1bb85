/*
 * Checks SocketConnection against a real TCP pair. It covers a read that must gather pieces sent
 * apart, a write read back on the other end, and the two ways a peer can end early. It also runs
 * argument and dispose checks on an unconnected socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

/// <summary>
/// SocketConnection over a real loopback pair: a TcpListener on 127.0.0.1, port 0.
/// </summary>
public class SocketConnectionTests
{
	/// <summary>
	/// Returns the two connected ends; the caller wraps or closes each.
	/// </summary>
	private static (Socket, Socket) ConnectPair()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		try
		{
			Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// Connect completes against the listen backlog, so AcceptSocket after it returns at
			// once.
			client.Connect((IPEndPoint)listener.LocalEndpoint);
			return (client, listener.AcceptSocket());
		}
		finally
		{
			// Stopping the listener doesn't close the socket it already accepted.
			listener.Stop();
		}
	}

	[Fact]
	public void ReadReturnsAMessageWrittenInPiecesWhole()
	{
		(Socket client, Socket server) = ConnectPair();
		SocketConnection reader = new SocketConnection(client);
		// Sends 3, 4 and 4 bytes 50 ms apart, so Read(11) must keep reading until all 11 bytes
		// have come.
		Thread writer = new Thread(() =>
		{
			foreach (string sz in new string[] { "dev", "ice ", "data" })
			{
				server.Send(Encoding.ASCII.GetBytes(sz));
				Thread.Sleep(50);
			}
		});
		writer.Start();

		Assert.Equal("device data", Encoding.ASCII.GetString(reader.Read(11)));
		writer.Join();
		reader.Dispose();
		server.Close();
	}

	[Fact]
	public void WriteIsReadOnTheOtherEnd()
	{
		(Socket client, Socket server) = ConnectPair();
		SocketConnection writer = new SocketConnection(client);
		SocketConnection reader = new SocketConnection(server);
		byte[] buffer = Encoding.ASCII.GetBytes("platform");

		// Writing before reading on one thread works here because eight bytes fit in the socket
		// buffers.
		writer.Write(buffer);

		Assert.Equal(buffer, reader.Read(buffer.Length));
		writer.Dispose();
		reader.Dispose();
	}

	[Fact]
	public void ReadThrowsDataTruncatedWhenThePeerClosesEarly()
	{
		(Socket client, Socket server) = ConnectPair();
		SocketConnection reader = new SocketConnection(client);
		// The peer sends 2 of the 5 bytes asked for, then ends the stream cleanly.
		server.Send(new byte[] { 1, 2 });
		server.Shutdown(SocketShutdown.Both);
		server.Close();

		Assert.Throws<DataTruncatedException>(() => reader.Read(5));
		reader.Dispose();
	}

	[Fact]
	public void ReadThrowsConnectionInterruptedWhenThePeerResets()
	{
		(Socket client, Socket server) = ConnectPair();
		SocketConnection reader = new SocketConnection(client);
		// A zero linger makes Close reset the connection, so the read fails with the socket error
		// as its inner exception.
		server.LingerState = new LingerOption(true, 0);
		server.Close();

		ConnectionInterruptedException e = Assert.Throws<ConnectionInterruptedException>(() => reader.Read(5));
		Assert.IsType<SocketException>(e.InnerException);
		reader.Dispose();
	}

	[Fact]
	public void ArgumentsAndDisposeAreChecked()
	{
		// An unconnected socket: any real use of it would throw.
		Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		SocketConnection connection = new SocketConnection(socket);

		// Zero-length calls return without touching the unconnected socket.
		Assert.Empty(connection.Read(0));
		connection.Write(new byte[0]);
		Assert.Throws<ArgumentOutOfRangeException>(() => connection.Read(-1));
		Assert.Throws<ArgumentNullException>(() => connection.Write(null));

		connection.Dispose();
		// A second Dispose is allowed; after it, even zero-length calls throw.
		connection.Dispose();
		Assert.Throws<ObjectDisposedException>(() => connection.Read(0));
		Assert.Throws<ObjectDisposedException>(() => connection.Write(new byte[1]));
	}
}
