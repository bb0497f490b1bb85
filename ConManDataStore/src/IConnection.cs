using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Connection

	[Guid("E5CCB87B-F4E0-42B2-8EF9-04590F18F1DF")]
	public interface IConnection
	{
		/// <summary>
		/// Ends the connection; Read and Write are refused afterwards.
		/// </summary>
		void Dispose();
		/// <summary>
		/// Returns exactly numBytes bytes, or throws.
		/// </summary>
		byte[] Read(int numBytes);
		void Write(byte[] buffer);
	}
}
