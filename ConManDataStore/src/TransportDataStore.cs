using System;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for TransportDataStore.
	/// </summary>
	internal class TransportDataStore : DataStore
	{
		/// <summary>
		/// Constructs a transport data store object 
		/// </summary>
		internal TransportDataStore(string szFile) : base(szFile) { }

		/// <summary>
		/// Loads contents of a transport.pdk file into the XmlDocument. 
		/// </summary>
		internal override void Load()
		{
			// Each load starts from a new document, so a failed load cannot leave stale nodes from
			// an earlier file.
			m_XmlDocument = new XmlDocument();
			try
			{
				// Any load failure is reported as a StoreLoadingException with the transport tag,
				// and the cause is discarded.
				m_XmlDocument.Load(m_szFile);
			}
			catch (Exception)
			{
				throw new StoreLoadingException(
					SR.GetString(SR.StoreLoadingException, ConManDataStore.TagTransport));
			}
		}

		/// <summary>
		/// Saves the XmlDocument back to a PDK file on disk. 
		/// </summary>
		internal override void Save()
		{
			// This overwrites the file with the full in-memory document.
			m_XmlDocument.Save(m_szFile);
		}

		/// <summary>
		/// Creates a new transport node, given a name.
		/// This is publicly exposed through ITransportContainer. 
		/// </summary>
		/// <param name="szName">Name of the new transport to create, as a string.</param>
		/// <returns>Returns an ITransport interface to a new transport node.</returns>
		internal TransportNode CreateTransport(string szName)
		{
			XmlNode newNode = NewNode(ConManDataStore.TagTransport);
			AddAttribute(newNode, ConManDataStore.AttributeName, szName);
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// The node is returned detached, and TransportContainerNode.AddTransport attaches it
			// under the root.
			return new TransportNode(newNode, this);
		}

		/// <summary>
		/// Property that always returns the transports node. 
		/// There is only one transports node in a transport.pdk file, 
		/// and this is its corresponding XmlNode wrapper.
		/// </summary>
		internal TransportContainerNode Transports
		{
			get 
			{
				// The root element must be the Transports tag, or the wrapper constructor throws.
				XmlNode transportsNode = m_XmlDocument.DocumentElement;
				return new TransportContainerNode(transportsNode, this);
			}
		}
	}
}
