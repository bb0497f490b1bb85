using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for TransportSettingsNode.
	/// </summary>
	internal class TransportSettingsNode : Node, ITransportSettings
	{
		/// <summary>
		/// Constructs a transport settings node wrapper object, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagTransportSettings type.</param>
		/// <param name="ds">The DataStore to which the transport settings node belongs.</param>
		internal TransportSettingsNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// Only TransportSettings elements may be wrapped, so transports added here sit under a
			// device's settings.
			if (node.Name != ConManDataStore.TagTransportSettings)
			{
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Adds a new Transport node.
		/// </summary>
		/// <param name="szName">Type of the element.</param>
		/// <returns>The new transport node.</returns>
		public ITransport AddTransport(string szName)
		{
			// Throw adequately if szName param is null. 
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			TransportNode transportDescriptor;

			// Make sure node doesn't exist. 
			if (FindTransport(szName) != null)
			{
				throw new AlreadyExistsException(
					SR.GetString(SR.TransportException, szName));
			}

			// Create the new transport node through the owning store. 
			transportDescriptor = ((PlatformDataStore)m_DataStore).CreateTransport(szName);

			// Make it a child of this node 
			m_DataStore.PrependChild(transportDescriptor.m_XmlNode, m_XmlNode);
			
			return transportDescriptor;
		}

		/// <summary>
		/// Find a transport node, given a specified name.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		/// <returns>An ITransport interface to a transport node that was found.</returns>
		public ITransport FindTransport(string szName)
		{
			if (szName == null) 
			{
				throw new ArgumentErrorException();
			}
			Node transport = null;

			// Find the transport child node with the matching name attribute. 
			transport = FindChild(szName, ConManDataStore.TagTransport, typeof(TransportNode));
			return (ITransport)transport;
		}

		/// <summary>
		/// Find and remove a transport node, given a specified name.
		/// </summary>
		/// <param name="szName">String of interest to be found.</param>
		public void RemoveTransport(string szName)
		{
			if (szName == null)
			{
				throw new ArgumentErrorException();
			}
			TransportNode transportNode; 

			// Grab a node wrapper around its current node. 
			transportNode = (TransportNode)FindTransport(szName);
			// Removing a name that does not exist throws NotFoundException.
			if (transportNode == null)
			{
				throw new NotFoundException(SR.GetString(SR.TransportException, szName));
			}

			// If the Protected attribute is set, throw an exception
			if (transportNode.Protected)
			{
				throw new ProtectedException();
			}

			// Otherwise delete it. 
			m_XmlNode.RemoveChild(transportNode.m_XmlNode);
		}

		/// <summary>
		/// Returns a list of all the transport names within a transport settings block.
		/// </summary>
		/// <returns>A list of strings, all transport names.</returns>
		public IEnumerable EnumerateTransportNames()
		{
			return EnumerateAttributes(ConManDataStore.TagTransport, ConManDataStore.AttributeName);
		}

		/// <summary>
		/// Returns a list of all the transport nodes within a transport settings block.
		/// </summary>
		/// <returns>An ArrayList of TransportNodes.</returns>
		public IEnumerable EnumerateTransports()
		{
			return EnumerateNodes(ConManDataStore.TagTransport, typeof(TransportNode));
		}

		/// <summary>
		/// Returns a list of all the transport nodes within a transport settings block.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the TransportNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingTransportsAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			// The names and values arrays are treated as parallel, one pair per constraint.
			return EnumerateNodesAndConstraints(ConManDataStore.TagTransport, 
				typeof(TransportNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the transport nodes within a transport settings block.
		/// The param array is full of constraints (and relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the TransportNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingTransportsOr(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesOrConstraints( ConManDataStore.TagTransport, 
				typeof(TransportNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

	}
}
