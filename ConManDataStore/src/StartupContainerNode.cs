using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for StartupContainerNode.
	/// </summary>
	internal class StartupContainerNode : Node, IStartupContainer
	{
		/// <summary>
		/// Constructs a startup container node wrapper, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagStartups type.</param>
		/// <param name="ds">The DataStore to which the startup node belongs.</param>
		internal StartupContainerNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// This wrapper only accepts the root Startups element of a startup file.
			if (node.Name != ConManDataStore.TagStartups)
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
			startupDescriptor = ((StartupDataStore)m_DataStore).CreateStartup(szName);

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
		/// This function determines the set of all startups that go with a device. 
		/// The returned list is an actual list, not a copy.
		/// </summary>
		/// <param name="piDevice">An IDevice interface to a device node.</param>
		/// <param name="aszProperties">A list of property names (attributes) to be compared.</param>
		/// <returns>An array, each of which represents a startup element.</returns>
		public IEnumerable EnumerateStartupsAgainstDevice(IDevice piDevice, string[] aszProperties)
		{
			IList listAll;
			StartupNode each = null;

			// An empty property array is rejected here, even though MatchDevice alone would match
			// everything.
			if (piDevice == null || aszProperties == null || aszProperties.Length <= 0)
			{
				throw new ArgumentErrorException();
			}
			listAll = (IList)(EnumerateStartups());
			
			// The index only advances when an item is kept, because RemoveAt shifts the following
			// items down. For example, in [A,B,C] where B fails, C moves to index 1 and is checked
			// next.
			for (int i = 0; i < listAll.Count; /* nothing */)
			{
				each = (StartupNode)listAll[i];
				if (!each.MatchDevice(piDevice, aszProperties))
				{
					// Remove this element, do not update location counter 
					listAll.RemoveAt(i); 
				}
				else
				{
					// Update location counter 
					i++;
				}
			}
			// This returns the filtered enumeration result, and the document itself is left
			// unchanged.
			return listAll;
		}

		/// <summary>
		/// Returns a list of all the startup names within a startup container.
		/// </summary>
		/// <returns>A list of strings, all startup names.</returns>
		public IEnumerable EnumerateStartupNames()
		{
			return EnumerateAttributes(ConManDataStore.TagStartup, ConManDataStore.AttributeName);
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup container.
		/// </summary>
		/// <returns>An ArrayList of StartupNodes.</returns>
		public IEnumerable EnumerateStartups()
		{
			return EnumerateNodes(ConManDataStore.TagStartup, typeof(StartupNode));
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup container.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the StartupNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingStartupsAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			// The names and values arrays are treated as parallel, one pair per constraint.
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesAndConstraints(ConManDataStore.TagStartup, 
				typeof(StartupNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the startup nodes within a startup container.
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

		/// <summary>
		/// Returns the version string in the Startups container.
		/// </summary>
		public string Version 
		{
			// Retrieve the string 
			get
			{
				// This returns null when the version attribute is absent.
				string attrValue = GetAttribute(ConManDataStore.AttributeVersion);
				return attrValue;
			}

			// Update the node with the new value. 
			set 
			{
				// The container's read-only flag blocks the version update.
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

	}
}
