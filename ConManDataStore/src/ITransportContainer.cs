/*
 * Declares the root transport node, with transports keyed by name that can be added, found,
 * removed and enumerated. It adds And and Or matches over parallel property name and value arrays,
 * enumeration against a given device and property list, and a settable Version string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// TransportContainer

	[Guid("34E6BD1D-0230-4786-991D-A45F710DD17E")]
	public interface ITransportContainer : INode
	{
		ITransport AddTransport(string name);
		ITransport FindTransport(string name);
		void RemoveTransport(string name);
		IEnumerable EnumerateTransportsAgainstDevice(IDevice device, string[] properties);
		IEnumerable EnumerateTransportNames();
		IEnumerable EnumerateTransports();
		IEnumerable EnumerateMatchingTransportsAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingTransportsOr(string[] propertynames, string[] propertyvalues);
		string Version { set; get; }
	}
}
