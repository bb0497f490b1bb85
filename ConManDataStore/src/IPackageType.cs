/*
 * Declares a package type node that exposes its files through an IFileContainer.
 */
using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// PackageType

	[Guid("91688E7E-0E49-438a-A491-6F0873F4EC6C")]
	public interface IPackageType : INode
	{
		IFileContainer Files { get; }
	}
}
