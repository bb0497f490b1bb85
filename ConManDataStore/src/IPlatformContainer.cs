/*
 * Declares the root platform node, with platforms keyed by name that can be added, found, removed
 * and enumerated. It also has And and Or enumerations over parallel property name and value
 * arrays, and a settable Version string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// PlatformContainer

	[Guid("3819EDDD-A8A8-458f-8E1C-069206D40E35")]
	public interface IPlatformContainer : INode
	{
		IPlatform AddPlatform(string name);
		IPlatform FindPlatform(string name);
		void RemovePlatform(string name);
		IEnumerable EnumeratePlatformNames();
		IEnumerable EnumeratePlatforms();
		IEnumerable EnumerateMatchingPlatformsAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingPlatformsOr(string[] propertynames, string[] propertyvalues);
		string Version { set; get; }
	}
}
