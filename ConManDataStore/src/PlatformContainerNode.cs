using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for PlatformContainerNode.
	/// </summary>
	internal class PlatformContainerNode : Node, IPlatformContainer
	{
		/// <summary>
		/// Constructs a Platform container node wrapper, given a specified XmlNode and its associated 
		/// store. 
		/// </summary>
		/// <param name="node">XmlNode passed in must be of the TagPlatforms type.</param>
		/// <param name="ds">DataStore to which this node belong.</param>
		internal PlatformContainerNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// This wrapper only accepts the root Platforms element, so it guards the store's
			// container property against a mismatched file.
			if (node.Name != ConManDataStore.TagPlatforms)
			{
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Adds a new platform node to the platforms container.
		/// </summary>
		/// <param name="szName">Name of the platform node as a string.</param>
		/// <returns>Returns a platform node.</returns>
		public IPlatform AddPlatform(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			PlatformNode  platformNode;

			// Make sure the Platform value doesn't exists. 
			if (FindPlatform(szName) != null)
			{
				throw new AlreadyExistsException(SR.GetString(SR.PlatformException, szName));
			}
			
			// Create it
			platformNode = ((PlatformDataStore)m_DataStore).CreatePlatform(szName);
			// The newest platform is placed first among the children.
			m_DataStore.PrependChild(platformNode.m_XmlNode, m_XmlNode);
			return platformNode;
		}

		/// <summary>
		/// Returns the platform node that matches the given name, or null if it doesn't 
		/// exist.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		/// <returns>Returns the matching platform node, or null if none could be found.</returns>
		public IPlatform FindPlatform(string szName)
		{
			if (szName == null) 
			{
				throw new ArgumentErrorException();
			}
			Node platform = null;

			// Find the platform child node with the matching name attribute. 
			platform = FindChild(szName, ConManDataStore.TagPlatform, typeof(PlatformNode));
			return (IPlatform)platform; 
		}

		/// <summary>
		/// Removes a platform node from the container.
		/// </summary>
		/// <param name="szName">Name of platform as a string.</param>
		public void RemovePlatform(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}

			PlatformNode platform = null; 

			// Find the platform child node with the matching name attribute. 
			platform = (PlatformNode)FindPlatform(szName);
			// Removing a name that does not exist throws NotFoundException instead of being
			// ignored.
			if (platform == null)
			{
				throw new NotFoundException(SR.GetString(SR.PlatformException, szName));
			}

			// If this node has the Protected attribute set, throw an exception
			if (platform.Protected)
			{
				throw new ProtectedException();
			}
			// Otherwise delete it
			m_XmlNode.RemoveChild(platform.m_XmlNode);
		}

		/// <summary>
		/// Returns a list of all the platform names within the container.
		/// </summary>
		/// <returns>A list of strings, all device platform names.</returns>
		public IEnumerable EnumeratePlatformNames()
		{
			return EnumerateAttributes(ConManDataStore.TagPlatform, ConManDataStore.AttributeName);
		}

		/// <summary>
		/// Returns a list of all the platform nodes within the container.
		/// </summary>
		/// <returns>An ArrayList of platform nodes.</returns>
		public IEnumerable EnumeratePlatforms()
		{
			return EnumerateNodes(ConManDataStore.TagPlatform, typeof(PlatformNode));
		}

		/// <summary>
		/// Returns a list of all the platform nodes within the container.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the PlatformNodes's that match the constraints.</returns>
		public IEnumerable EnumerateMatchingPlatformsAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesAndConstraints(ConManDataStore.TagPlatform, 
				typeof(PlatformNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the platform nodes within the platforms.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the PlatformNodes's that match the constraints.</returns>
		public IEnumerable EnumerateMatchingPlatformsOr(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesOrConstraints( ConManDataStore.TagPlatform, 
				typeof(PlatformNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns the version string in the container.
		/// </summary>
		public string Version 
		{
			// Retrieve the string 
			get
			{
				// This returns null when the file has no version attribute.
				string attrValue = GetAttribute(ConManDataStore.AttributeVersion);
				return attrValue;
			}

			// Update the node with the new value. 
			set 
			{
				// Only the container's own read-only flag gates this setter.
				if (ReadOnly)
				{
					throw new ReadOnlyException();
				}
				// Grab the attribute that corresponds to the version string 
				string attrValue = GetAttribute(ConManDataStore.AttributeVersion);

				// If it doesn't exist, we add it. If it exists, we update it to
				// be the new value.
				if (attrValue == null)
				{
					AddNonSpecializedAttribute(ConManDataStore.AttributeVersion, value);
				}

				else
				{
					UpdateAttribute(ConManDataStore.AttributeVersion, value);
				}

			}
		}
	};
}
