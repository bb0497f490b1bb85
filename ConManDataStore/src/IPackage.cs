/*
 * Declares a package node that owns named package types. A type can be found by name or by
 * parallel arrays of property names and values, and types can be added, removed or enumerated.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Package

	[Guid("D69450A7-7D61-4778-BBF4-AECF72152BBD")]
	public interface IPackage : INode
	{
		IPackageType FindPackageType(string[] propertynames, string[] propertyvalues);
		IPackageType FindPackageTypeByName(string szName);
		IPackageType AddPackageType(string name);
		void RemovePackageType(string name);
		IEnumerable EnumeratePackageTypeNames();
		IEnumerable EnumeratePackageTypes();
	}
}
