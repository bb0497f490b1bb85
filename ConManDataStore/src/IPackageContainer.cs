/*
 * Declares the root package node, with packages keyed by name that can be added, found, removed
 * and enumerated, plus a settable Version string.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// PackageContainer

	[Guid("D3C8F6F1-19EC-45b5-AB5D-0624C1B7FDFF")]
	public interface IPackageContainer : INode
	{
		IPackage AddPackage(string name);
		IPackage FindPackage(string name);
		void RemovePackage(string name);
		IEnumerable EnumeratePackageNames();
		IEnumerable EnumeratePackages();
		string Version { set; get; }
	}
}
