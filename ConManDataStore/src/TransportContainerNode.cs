using System;
using System.Collections;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for TransportContainerNode.
	/// </summary>
	internal class TransportContainerNode : Node, ITransportContainer
	{
		/// <summary>
		/// Constructs a transport container node wrapper, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagTransports type.</param>
		/// <param name="ds">The DataStore to which the transport setttings node belongs.</param>
		internal TransportContainerNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// This wrapper only accepts the root Transports element of a transport file.
			if (node.Name != ConManDataStore.TagTransports)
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
			transportDescriptor = ((TransportDataStore)m_DataStore).CreateTransport(szName);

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
		/// This function determines the set of all transports that go with a device. 
		/// The returned list is an actual list, not a copy.
		/// </summary>
		/// <param name="piDevice">An IDevice interface to a device node.</param>
		/// <param name="aszProperties">A list of property names (attributes) to be compared.</param>
		/// <returns>An ArrayList of TransportNodes, each of which represents a Transport node.</returns>
		public IEnumerable EnumerateTransportsAgainstDevice(IDevice piDevice, string[] aszProperties)
		{
			IList listAll;
			TransportNode each = null;

			// An empty property array is rejected here, although MatchDevice on its own would
			// treat an empty array as matching everything.
			if (piDevice == null || aszProperties == null || aszProperties.Length <= 0)
			{
				throw new ArgumentErrorException();
			}
			// The cast assumes EnumerateTransports returns an IList that supports removal.
			listAll = (IList)(EnumerateTransports());

			// The index only advances when an item is kept, because RemoveAt shifts the following
			// items down. For example, with items [A,B,C] where B fails, i stays at 1 after B is
			// removed and then checks C.
			for (int i = 0; i < listAll.Count; )
			{
				each = (TransportNode)listAll[i];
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

			// The filtered list is returned, and the XML document is not changed.
			return listAll;
		}

		/// <summary>
		/// Returns a list of all the transport names within a transport container.
		/// </summary>
		/// <returns>A list of strings, all transport names.</returns>
		public IEnumerable EnumerateTransportNames()
		{
			return EnumerateAttributes(ConManDataStore.TagTransport, ConManDataStore.AttributeName);
		}

		/// <summary>
		/// Returns a list of all the transport nodes within a transport container.
		/// </summary>
		/// <returns>An ArrayList of TransportNodes.</returns>
		public IEnumerable EnumerateTransports()
		{
			return EnumerateNodes(ConManDataStore.TagTransport, typeof(TransportNode));
		}
		
		/// <summary>
		/// Returns a list of all the transport nodes within a transport container.
		/// The param array is full of constraints (_and_ relationships).
		/// </summary>
		/// <param name="aszPropertyNames">An array of string property names.</param>
		/// <param name="aszPropertyValues">A corresponding array of string property values.</param>
		/// <returns>A list of all the TransportNodes that match the constraints.</returns>
		public IEnumerable EnumerateMatchingTransportsAnd(string[] aszPropertyNames, string[] aszPropertyValues)
		{
			// The names and values arrays are treated as parallel, one pair per constraint.
			if (aszPropertyNames == null || aszPropertyValues == null)
			{
				throw new ArgumentErrorException();
			}
			return EnumerateNodesAndConstraints(ConManDataStore.TagTransport, 
				typeof(TransportNode),
				aszPropertyNames, 
				aszPropertyValues);
		}

		/// <summary>
		/// Returns a list of all the transport nodes within a transport container.
		/// The param array is full of constraints (_or_ relationships).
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

		/// <summary>
		/// Returns the version string in the Transports container.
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
	};
}
