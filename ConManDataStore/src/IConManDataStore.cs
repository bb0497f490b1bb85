using System;
using System.Runtime.InteropServices;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// The type used for data management for connmgr applications.  This is purely a 
	/// data-management extension API.  It manages platforms, devices, transports, 
	/// packages, and startup elements.
	/// </summary>
	[Guid("1A1D55DE-6D70-4a86-A05C-A68861E05376")]
	public interface IConManDataStore
	{
		/// <summary>
		/// Load the data source (file) into memory.  This function must be called before
		/// any of the other data calls can succeed.  The file format follows the standard XML
		/// rules.
		/// </summary>
		/// <param name="file">The data store name</param>
		void Load(string file);
		/// <summary>
		/// Reload the data source.  Save the file to disk before calling this, or you will
		/// lose your changes.
		/// </summary>
		void Reload();
		/// <summary>
		/// Write the data source to disk.
		/// </summary>
		void Save();
		/// <summary>
		/// Enumerate and modify the platforms available.
		/// </summary>
		IPlatformContainer Platforms { get; }
		/// <summary>
		/// Enumerate and modify the available transports.
		/// </summary>
		ITransportContainer Transports { get; }
		/// <summary>
		/// Enumerate and modify the available packages.
		/// </summary>
		IPackageContainer Packages { get; }
		/// <summary>
		/// Enumerate and modify the available startup elements.
		/// </summary>
		IStartupContainer Startups { get; }
	}
}
