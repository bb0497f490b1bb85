using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Startup

	/// <summary>
	/// A startup entry, held store-wide in IStartupContainer or per device in
	/// IStartupSettings; it has only the INode members.
	/// </summary>
	[Guid("55CAF30F-BDE3-4A85-B843-5BFEDF90D863")]
	public interface IStartup : INode
	{
	}
}
