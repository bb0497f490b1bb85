/*
 * Declares a node holding files keyed by path, with add, remove and find by path and enumeration
 * of the files or their names.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// FileContainer

	[Guid("04FC2AE7-9937-46c7-9289-A8B7CAC2FD20")]
	public interface IFileContainer : INode
	{
		// Commands
		IFile AddFile(string filepath);
		void RemoveFile(string filepath);
		IFile FindFile(string filepath);
		IEnumerable EnumerateFiles();
		IEnumerable EnumerateFileNames();
	}
}
