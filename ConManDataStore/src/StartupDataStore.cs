using System;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for StartupDataStore.
	/// </summary>
	internal class StartupDataStore : DataStore
	{
		/// <summary>
		/// Constructs a startup data store object 
		/// </summary>
		internal StartupDataStore(string szFile) : base(szFile) { }

		/// <summary>
		/// Loads contents of a startup.pdk file into the XmlDocument. 
		/// </summary>
		internal override void Load()
		{
			// Each load starts from a new document, so a failed load cannot leave stale nodes from
			// an earlier file.
			m_XmlDocument = new XmlDocument();
			try
			{
				// Any load failure is reported as a StoreLoadingException with the startup tag,
				// and the cause is discarded.
				m_XmlDocument.Load(m_szFile);
			}
			catch (Exception)
			{
				throw new StoreLoadingException(
					SR.GetString(SR.StoreLoadingException, ConManDataStore.TagStartup));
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
		/// Creates a new startup node, given a name.
		/// This is publicly exposed through IStartupContainer. 
		/// </summary>
		/// <param name="szName">Name of the new startup to create, as a string.</param>
		/// <returns>Returns an IStartup interface to a new startup node.</returns>
		internal StartupNode CreateStartup(string szName)
		{
			// Create the node 
			XmlNode newNode = NewNode(ConManDataStore.TagStartup);
			AddAttribute(newNode, ConManDataStore.AttributeName, szName);
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// The node is returned detached, and StartupContainerNode.AddStartup attaches it under
			// the root.
			return new StartupNode(newNode, this);
		}


		/// <summary>
		/// Property that always returns the startups node. 
		/// There is only one startups node in a startup.pdk file, and
		/// this property is its corresponding XmlNode wrapper.
		/// </summary>
		internal StartupContainerNode Startups
		{
			get 
			{
				// The root element must be the Startups tag, or the wrapper constructor throws.
				XmlNode startupsNode = m_XmlDocument.DocumentElement;
				return new StartupContainerNode(startupsNode, this);
			}
		}
	}
}
