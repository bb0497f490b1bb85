/*
 * Declares the startup collection a device exposes. It has the same name-keyed add, find, remove,
 * enumerate and And/Or matching members as the startup container, but no device enumeration and no
 * Version.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// StartupSettings

	[Guid("C64BD9F9-152A-4E72-A922-AAC9124AB75D")]
	public interface IStartupSettings : INode
	{
		IStartup AddStartup(string name);
		IStartup FindStartup(string name);
		void RemoveStartup(string name);
		IEnumerable EnumerateStartupNames();
		IEnumerable EnumerateStartups();
		IEnumerable EnumerateMatchingStartupsAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingStartupsOr(string[] propertynames, string[] propertyvalues);
	}
}
