/*
 * Declares a COM-visible node that also carries named string attributes, which can be added,
 * removed, looked up and enumerated by name or by value.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// File

	[Guid("9A5AEA72-E1E2-4E18-A021-B82ABFE5C111")]
	public interface IFile : INode
	{
		void AddAttribute(string szName, string szValue);
		void RemoveAttribute(string szName);
		string FindAttribute(string szName);
		IEnumerable EnumerateAttributeValues();
		IEnumerable EnumerateAttributeNames();
	}
}
