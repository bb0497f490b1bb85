using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for PlatformNode.
	/// </summary>
	internal class PlatformNode : Node, IPlatform
	{
		/// <summary>
		/// Constructs a Platform node wrapper, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagPlatform type.</param>
		/// <param name="ds">The DataStore to which the platform node belongs.</param>
		internal PlatformNode(XmlNode node, DataStore ds) : base(node, ds) 
		{
			// Make sure this node's tag has a Platform type. 
			if (node.Name != ConManDataStore.TagPlatform) 
			{
				// Rejecting a wrong tag here keeps platform operations from running against some
				// other kind of element.
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Adds a new device node to the Platform.
		/// </summary>
		/// <param name="szName">Name of the device node as a string.</param>
		/// <returns>Returns an IDevice interface to a Device node.</returns>
		public IDevice AddDevice(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			DeviceNode deviceNode; 
			// Names must be unique among a platform's devices, and this check runs before anything
			// is created, so a duplicate name leaves the document unchanged.
			if (FindDevice(szName) != null)
			{
				throw new AlreadyExistsException(SR.GetString(SR.DeviceException, szName));
			}
			
			// Create the device node 
			deviceNode = ((PlatformDataStore)m_DataStore).CreateDevice(szName);
			// Prepending places the newest device first, so enumerations list devices in reverse
			// order of addition.
			m_DataStore.PrependChild(deviceNode.m_XmlNode, m_XmlNode);
			return deviceNode;
		}

		/// <summary>
		/// Find a device, given a specified name.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		/// <returns>
		/// The matching device, or null if none could be found.
		/// </returns>
		public IDevice FindDevice(string szName)
		{
			if (szName == null) 
			{
				throw new ArgumentErrorException();
			}
			Node device = null;

			// Find the device child node with the matching name attribute. 
			device = FindChild(szName, ConManDataStore.TagDevice, typeof(DeviceNode));
			return (IDevice)device; 
		}

		/// <summary>
		/// Finds and removes device node from the Platform.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		public void RemoveDevice(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			DeviceNode device = null; 

			// Find the device child node with the matching name attribute. 
			device = (DeviceNode)FindDevice(szName);
			// Removing a name that does not exist throws NotFoundException instead of silently
			// doing nothing.
			if (device == null)
			{
				throw new NotFoundException(SR.GetString(SR.DeviceException, szName));
			}

			// If this node has the Protected attribute set, throw an exception
			if (device.Protected)
			{
				// Protected devices cannot be removed through this API, although their read-only
				// flag is not checked here.
				throw new ProtectedException();
			}
			// Otherwise delete it
			m_XmlNode.RemoveChild(device.m_XmlNode);
		}

		/// <summary>
		/// Returns a list of all the device names within a platform.
		/// </summary>
		/// <returns>A list of strings, all device names.</returns>
		public IEnumerable EnumerateDeviceNames()
		{
			return EnumerateAttributes(ConManDataStore.TagDevice, ConManDataStore.AttributeName);
		}


		/// <summary>
		/// Returns a list of all the device nodes within a platform.
		/// </summary>
		/// <returns>An ArrayList of DeviceNodes.</returns>
		public IEnumerable EnumerateDevices()
		{
			return EnumerateNodes(ConManDataStore.TagDevice, typeof(DeviceNode));
		}

		/// <summary>
		/// Returns a list of all the device nodes within a platform.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the DeviceNode's that match the constraints.</returns>
		public IEnumerable EnumerateMatchingDevicesAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			// The names and values arrays are treated as parallel, one pair per constraint.
			return EnumerateNodesAndConstraints(ConManDataStore.TagDevice, 
				typeof(DeviceNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the device nodes within a platform.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the DeviceNode's that match the constraints.</returns>
		public IEnumerable EnumerateMatchingDevicesOr(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesOrConstraints( ConManDataStore.TagDevice, 
				typeof(DeviceNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns the TypeArchNode that's associated with this
		/// platform node. 
		/// This is convenient for anything that's _immediately_ searching for 
		/// a arch designator for this platform. 
		/// </summary>
		/// <returns>
		/// A TypeArchNode node that corresponds to the "Default" 
		/// arch designator and translation map.</returns>
		public ITypeToArchitectureMap TypeToArchitectureMap
		{
			get 
			{
				Node arch = null;

				// Find the map child node with the matching name attribute. 
				arch = FindChild("Default", ConManDataStore.TagTypeToArchitectureMap, typeof(TypeToArchitectureMapNode));
				return (ITypeToArchitectureMap)arch; 
			}
		}

	};
}
