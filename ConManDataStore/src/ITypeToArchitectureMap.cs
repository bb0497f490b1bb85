using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// TypeToArchitectureMap

	/// <summary>
	/// A platform's type to architecture map; its entries are INode properties.
	/// </summary>
	[Guid("1935321E-1917-472C-85FF-F33BC60A3EED")]
	public interface ITypeToArchitectureMap : INode
	{
	}
}
