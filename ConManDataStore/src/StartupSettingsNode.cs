using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for StartupSettingsNode.
	/// </summary>
	internal class StartupSettingsNode : Node, IStartupSettings
	{
		/// <summary>
		/// Constructs a startup settings node wrapper object, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagStartupSettings type.</param>
		/// <param name="ds">The DataStore to which the startup settings node belongs.</param>
		internal StartupSettingsNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// Only StartupSettings elements may be wrapped, so the startups here sit under a
			// device.
			if (node.Name != ConManDataStore.TagStartupSettings)
			{
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Adds a new Startup node.
		/// </summary>
		/// <param name="szName">Type of the element.</param>
		/// <returns>The new startup node.</returns>
		public IStartup AddStartup(string szName)
		{
			// Throw adequately if szName param is null. 
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			StartupNode startupDescriptor;

			// Make sure node doesn't exist. 
			if (FindStartup(szName) != null)
			{
				throw new AlreadyExistsException(
					SR.GetString(SR.StartupException, szName));
			}
			
			// Create the new startup node through the owning store. 
			startupDescriptor = ((PlatformDataStore)m_DataStore).CreateStartup(szName);

			// Make it a child of this node 
			m_DataStore.PrependChild(startupDescriptor.m_XmlNode, m_XmlNode);
			return startupDescriptor;
		}

		/// <summary>
		/// Find a startup node, given a specified name.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		/// <returns>The matching startup node, or null if none could be found.</returns>
		public IStartup FindStartup(string szName)
		{
			if (szName == null) 
			{
				throw new ArgumentErrorException();
			}
			Node startup = null;

			// Find the startup child node with the matching name attribute. 
			startup = FindChild(szName, ConManDataStore.TagStartup, typeof(StartupNode));
			return (IStartup)startup; 
		}

		/// <summary>
		/// Find and remove a startup node, given a specified name.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		public void RemoveStartup(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			StartupNode startupNode; 
			// Grab a node wrapper around its current node. 
			startupNode = (StartupNode)FindStartup(szName);
			// Removing a name that does not exist throws NotFoundException.
			if (startupNode == null)
			{
				throw new NotFoundException(SR.GetString(SR.StartupException, szName));
			}

			// If the Protected attribute is set, throw an exception
			if (startupNode.Protected)
			{
				throw new ProtectedException();
			}

			// Otherwise delete it. 
			m_XmlNode.RemoveChild(startupNode.m_XmlNode);
		}
		
		/// <summary>
		/// Returns a list of all the startup names within a startup settings block.
		/// </summary>
		/// <returns>A list of strings, all startup names.</returns>
		public IEnumerable EnumerateStartupNames()
		{
			return EnumerateAttributes(ConManDataStore.TagStartup, ConManDataStore.AttributeName);
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup settings block.
		/// </summary>
		/// <returns>An ArrayList of StartupNodes.</returns>
		public IEnumerable EnumerateStartups()
		{
			return EnumerateNodes(ConManDataStore.TagStartup, typeof(StartupNode));
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup settings block.
		/// The param array is full of constraints (_and_ relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the StartupNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingStartupsAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			// The names and values arrays are treated as parallel, one pair per constraint.
			return EnumerateNodesAndConstraints(ConManDataStore.TagStartup, 
				typeof(StartupNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup settings block.
		/// The param array is full of constraints (_or_ relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the StartupNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingStartupsOr(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesOrConstraints( ConManDataStore.TagStartup, 
				typeof(StartupNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

	}
}
