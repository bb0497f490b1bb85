using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Device

	[Guid("80EA19E5-9A25-4350-BD07-9D64F0D24C65")]
	public interface IDevice : INode
	{
		IPlatform ParentPlatform { get; }
		/// <summary>
		/// Unlike FindProperty, this lookup also sees properties defined on the parent platform.
		/// </summary>
		string FindInheritedProperty(string name); // Sees parent platforms properties

		// Encapsulated objects
		ITransportSettings TransportSettings { get; } // to enumerate into other transports
		IStartupSettings StartupSettings { get; }	// to enumerate into other startups
	}
}
