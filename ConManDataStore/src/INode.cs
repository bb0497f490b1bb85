/*
 * Declares the base contract that the file, package, platform, startup and transport interfaces
 * extend. It covers named string properties that can be added, renamed, changed, removed and
 * flagged read-only or protected, insertion of raw XML fragments, and node-level ReadOnly,
 * Protected and Name values.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	// Interface definitions...

	[Guid("CFC809DC-C4BB-4e67-B471-2D92F4088626")]
	public interface INode 
	{ 
		void AddProperty(string name, string value);
		string FindProperty(string name);
		void SetPropertyValue(string name, string value);
		void ChangePropertyName(string oldname, string newname);
		void RemoveProperty(string name);
		void SetPropertyReadOnly(string name, bool value);
		void SetPropertyProtected(string name, bool value);
		bool GetPropertyReadOnly(string name);
		bool GetPropertyProtected(string name);
		IEnumerable EnumeratePropertyNames();
		void InsertXmlFragment(string xmlfragment);

		bool ReadOnly { set; get; }
		bool Protected { set; get; }
		string Name { set; get; }
	}
}	
