/*
 * Declares the root startup node, with startups keyed by name that can be added, found, removed
 * and enumerated. It adds And and Or matches over parallel property name and value arrays,
 * enumeration against a given device and property list, and a settable Version string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// StartupContainer

	[Guid("BB2715B2-62FE-487D-A0E4-65AA380C4AD4")]
	public interface IStartupContainer : INode
	{
		IStartup AddStartup(string name);
		IStartup FindStartup(string name);
		void RemoveStartup(string name);
		IEnumerable EnumerateStartupsAgainstDevice(IDevice device, string[] properties);
		IEnumerable EnumerateStartupNames();
		IEnumerable EnumerateStartups();
		IEnumerable EnumerateMatchingStartupsAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingStartupsOr(string[] propertynames, string[] propertyvalues);
		string Version { set; get; }
	}
}
