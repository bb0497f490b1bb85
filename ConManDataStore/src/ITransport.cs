using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Transport

	/// <summary>
	/// A transport entry, held store-wide in ITransportContainer or per device in
	/// ITransportSettings; it has only the INode members.
	/// </summary>
	[Guid("60EFA602-3117-498E-B708-582B3DCAFFCF")]
	public interface ITransport : INode
	{
	}
}
