/*
 * Declares the transport collection a device exposes. It has the same name-keyed add, find,
 * remove, enumerate and And/Or matching members as the transport container, but no device
 * enumeration and no Version.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// TransportSettings

	[Guid("2FA78B6B-7966-4f62-8A37-CCF2AD285D65")]
	public interface ITransportSettings : INode
	{
		ITransport AddTransport(string name);
		ITransport FindTransport(string name);
		void RemoveTransport(string name);
		IEnumerable EnumerateTransportNames();
		IEnumerable EnumerateTransports();
		IEnumerable EnumerateMatchingTransportsAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingTransportsOr(string[] propertynames, string[] propertyvalues);
	}
}
