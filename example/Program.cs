/*
 * Runs the data store through one round. From three arguments it adds a platform with a CPU
 * property, a device and a device transport, saves and reloads, then prints each platform, device
 * and transport it reads back. It then sends the platform file named by the prefix through a
 * loopback TCP pair, reading it on a second task with SocketConnection, and prints whether the
 * bytes match. It returns 2 on bad usage, 1 on a DataStoreException from the store steps, and 0
 * otherwise.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Microsoft.VisualStudio.DeviceConnectivity;

//This program does what a caller of the data store does: it adds a platform, a device and
//a transport, saves, reloads and prints what it finds, then sends the saved platform file
//through a SocketConnection over a loopback pair.

class Program
{
	static int Main(string[] aszArgs)
	{
		if (aszArgs.Length != 3)
		{
			Console.Error.WriteLine("usage: Example <store prefix> <platform name> <device name>");
			return 2;
		}
		string szPrefix = aszArgs[0];

		IConManDataStore store = new ConManDataStore();
		try
		{
			store.Load(szPrefix);
			IPlatform platform = store.Platforms.AddPlatform(aszArgs[1]);
			platform.AddProperty("CPU", "ARM");
			platform.AddDevice(aszArgs[2]).TransportSettings.AddTransport("TCP");
			store.Save();
			// Reloading after Save makes the printout show what was read back from the files
			// rather than what is in memory.
			store.Reload();
		}
		catch (DataStoreException e)
		{
			Console.WriteLine(e.GetType().Name + ": " + e.Message);
			return 1;
		}

		foreach (IPlatform platform in store.Platforms.EnumeratePlatforms())
		{
			Console.WriteLine("Platform " + platform.Name + " (CPU " + platform.FindProperty("CPU") + ")");
			foreach (IDevice device in platform.EnumerateDevices())
			{
				Console.WriteLine("  Device " + device.Name);
				foreach (string szTransport in device.TransportSettings.EnumerateTransportNames())
				{
					Console.WriteLine("    Transport " + szTransport);
				}
			}
		}

		byte[] abFile = File.ReadAllBytes(szPrefix + "_platform.xml");
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		Socket client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		client.Connect((IPEndPoint)listener.LocalEndpoint);
		SocketConnection writer = new SocketConnection(client);
		SocketConnection reader = new SocketConnection(listener.AcceptSocket());
		listener.Stop();

		// The read runs on its own task, so a file larger than the socket buffers can't stall
		// Write with no reader draining it.
		Task<byte[]> read = Task.Run(() => reader.Read(abFile.Length));
		writer.Write(abFile);
		byte[] abRead = read.Result;
		writer.Dispose();
		reader.Dispose();

		Console.WriteLine("Sent " + abFile.Length + " bytes of " + Path.GetFileName(szPrefix) + "_platform.xml; the other end read "
			+ abRead.Length + " bytes; they match: " + abRead.AsSpan().SequenceEqual(abFile));
		return 0;
	}
}
