/*
 * Declares a platform node that owns named devices. Devices can be added, found, removed and
 * enumerated, with And and Or variants that take parallel property name and value arrays, and a
 * type-to-architecture map is exposed.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Platform

	[Guid("A08AACEB-AA40-4c0e-B8F9-19E7CD83099B")]
	public interface IPlatform : INode
	{
		IDevice AddDevice(string name);
		IDevice FindDevice(string name);
		void RemoveDevice(string name);
		IEnumerable EnumerateDeviceNames();
		IEnumerable EnumerateDevices();
		IEnumerable EnumerateMatchingDevicesAnd(string[] propertynames, string[] propertyvalues);
		IEnumerable EnumerateMatchingDevicesOr(string[] propertynames, string[] propertyvalues);
		ITypeToArchitectureMap TypeToArchitectureMap { get; }
	}
}
