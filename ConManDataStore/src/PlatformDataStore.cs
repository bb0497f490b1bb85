using System;
using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for PlatformDataStore.
	/// </summary>
	internal class PlatformDataStore : DataStore
	{
		/// <summary>
		/// Constructs a platform data store object 
		/// </summary>
		internal PlatformDataStore(string file) : base(file) { }

		/// <summary>
		/// Loads contents of a platform.pdk file into the XmlDocument. 
		/// </summary>
		internal override void Load()
		{
			// Each load builds a fresh document, so a failed load never leaves nodes from an
			// earlier file mixed into the store.
			m_XmlDocument = new XmlDocument();
			try
			{
				// Any failure here, whether a missing file, bad XML or denied access, is turned
				// into a StoreLoadingException below, and the underlying exception is dropped.
				m_XmlDocument.Load(m_szFile);
			}
			catch (Exception)
			{
				// Rethrow a store-loading exception. 
				throw new StoreLoadingException(
					SR.GetString(SR.StoreLoadingException, ConManDataStore.TagPlatform));
			}
		}

		/// <summary>
		/// Saves the XmlDocument back to a PDK file on disk. 
		/// </summary>
		internal override void Save()
		{
			// This writes the whole in-memory document over the file, so every change made since
			// the last load is persisted together.
			m_XmlDocument.Save(m_szFile);
		}

		/// <summary>
		/// Creates an empty device document.
		/// This is publicly exposed through IPlatform. 
		/// </summary>
		/// <param name="szName">Name of the device as a string.</param>
		/// <returns>Returns a new device node.</returns>
		internal DeviceNode CreateDevice(string szName)
		{
			// Create the node 
			XmlNode newNode = NewNode(ConManDataStore.TagDevice);
			// Every node created by this store carries name, read-only and protected attributes,
			// so the flag checks elsewhere always find them on new nodes.
			AddAttribute(newNode, ConManDataStore.AttributeName, szName);
			// New devices start as writable, which means later edits are not rejected by a
			// ReadOnly check.
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			// New devices start unprotected, so RemoveDevice can delete them until the flag is
			// set.
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);

			// Every device node comes with a transport settings, and a startup settings node. 
			// Add it below the device node immediately.
			XmlNode transport = NewNode(ConManDataStore.TagTransportSettings);
			AddAttribute(transport, ConManDataStore.AttributeName, "Default");
			AddAttribute(transport, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(transport, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// The transport settings child is named "Default", and lookups that search for that
			// name rely on it being present.
			PrependChild(transport, newNode);

			// Every device node comes with a transport settings, and a startup settings node. 
			// Add it below the device node immediately.
			XmlNode startup = NewNode(ConManDataStore.TagStartupSettings);
			AddAttribute(startup, ConManDataStore.AttributeName, "Default");
			AddAttribute(startup, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(startup, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// Startup settings are prepended after transport settings, so the startup settings
			// node ends up first among the device's children.
			PrependChild(startup, newNode);

			// The device node is not attached to any parent yet; the caller must prepend it under
			// a platform for it to appear in the file.
			return new DeviceNode(newNode, this);
		}

		/// <summary>
		/// Creates a new platform node, given a name.
		/// This is publicly exposed through IPlatformContainer. 
		/// </summary>
		/// <param name="szName">Name of the new platform to create, as a string.</param>
		/// <returns>Returns an IPlatform interface to a new platform node.</returns>
		internal PlatformNode CreatePlatform(string szName)
		{
			// Create the node w/ its attributes. 
			XmlNode newNode = NewNode(ConManDataStore.TagPlatform);
			// Platforms get the same three standard attributes as every other node this store
			// creates.
			AddAttribute(newNode, ConManDataStore.AttributeName, szName);
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			
			// Every platform node comes with a TypeToArchitectureMap node 
			// Add it below the Platform node immediately.
			XmlNode typeToArch = NewNode(ConManDataStore.TagTypeToArchitectureMap);
			AddAttribute(typeToArch, ConManDataStore.AttributeName, "Default");
			AddAttribute(typeToArch, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(typeToArch, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// TypeToArchitectureMap finds this child by the name "Default", so that name must stay
			// as it is.
			PrependChild(typeToArch, newNode);
			// The platform node is still detached at this point; AddPlatform is what attaches it
			// under the container.
			return new PlatformNode(newNode, this);
		}

		/// <summary>
		/// Creates a new transport node, given a name.
		/// This is publicly exposed through ITransportContainer. 
		/// </summary>
		/// <param name="szType">Name of the new transport to create, as a string</param>
		/// <returns>Returns an ITransport interface to a new transport node.</returns>
		internal TransportNode CreateTransport(string szType)
		{
			XmlNode newNode = NewNode(ConManDataStore.TagTransport);
			AddAttribute(newNode, ConManDataStore.AttributeName, szType);
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// The node is returned detached, and AddTransport on the settings node is what
			// attaches it.
			return new TransportNode(newNode, this);
		}

		/// <summary>
		/// Creates a new startup node, given a name.
		/// This is publicly exposed through IStartupContainer. 
		/// </summary>
		/// <param name="szType">Name of the new startup to create, as a string</param>
		/// <returns>Returns an IStartup interface to a new startup node.</returns>
		internal StartupNode CreateStartup(string szType)
		{
			XmlNode newNode = NewNode(ConManDataStore.TagStartup);
			AddAttribute(newNode, ConManDataStore.AttributeName, szType);
			AddAttribute(newNode, ConManDataStore.AttributeReadOnly, ConManDataStore.ValueFalse);
			AddAttribute(newNode, ConManDataStore.AttributeProtected, ConManDataStore.ValueFalse);
			// The node is returned detached, and AddStartup on the settings node is what attaches
			// it.
			return new StartupNode(newNode, this);
		}
		
		/// <summary>
		/// Property that always returns the Platforms node. 
		/// There is only one Platforms node in a Platform.pdk 
		/// file, and this is its XmlNode wrapper.
		/// </summary>
		internal PlatformContainerNode Platforms
		{
			get 
			{
				// The root element is assumed to be the Platforms tag, and the wrapper constructor
				// throws InvalidNodeWrapException if it is not.
				XmlNode platformsNode = m_XmlDocument.DocumentElement;
				return new PlatformContainerNode(platformsNode, this);
			}
		}
	}
}
