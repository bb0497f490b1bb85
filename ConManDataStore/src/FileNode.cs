using System;
using System.Xml;
using System.Collections;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for FileNode.
	/// </summary>
	internal class FileNode : Node, IFile
	{
		/// <summary>
		/// Constructs a File node object, given a Node, and a data store pointer. 
		/// </summary>
		/// <param name="node">An XmlNode that should be of TagFile type.</param> 
		/// <param name="ds">The DataStore to which the XmlNode belongs.</param>
		internal FileNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// Make sure it's a File tag type. 
			if (node.Name != ConManDataStore.TagFile)
			{
				// Only File elements may be wrapped, so the attribute helpers below always act on
				// a file node.
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Add an attribute to a file node.
		/// </summary>
		/// <param name="szName">Name of the attribute to add.</param>
		/// <param name="szValue">Value corresponding to the attribute.</param>
		public void AddAttribute(string szName, string szValue)
		{
			// This delegates to the non-specialized add, which keeps the arbitrary attributes
			// separate from the name, read-only and protected flags.
			this.AddNonSpecializedAttribute(szName, szValue);
		}

		/// <summary>
		/// Remove an attribute from a file node.
		/// </summary>
		/// <param name="szName">Name of the attribute to remove.</param>
		public void RemoveAttribute(string szName)
		{
			this.RemoveNonSpecializedAttribute(szName);
		}

		/// <summary>
		/// Find a specific attribute within a file device.
		/// </summary>
		/// <param name="szName">Attribute to find.</param>
		/// <returns>The value of the attribute.</returns>
		public string FindAttribute(string szName)
		{
			// This returns whatever GetAttribute yields for an absent name.
			return GetAttribute(szName);
		}

		/// <summary>
		/// Returns an enumeration of all attributes values other than the required
		/// attributes name, read-only, protected in the given file node
		/// </summary>
		/// <returns>An IEnumerable containing strings of attribute values.</returns>
		public IEnumerable EnumerateAttributeValues()
		{
			ArrayList list = new ArrayList();

			// Enumerate over each attribute in the XML element.
			// Add it to the list.
			foreach(XmlAttribute attr in m_XmlNode.Attributes)
			{
				// We don't want these three attributes. 
				if (attr.Name != ConManDataStore.AttributeName && 
					attr.Name != ConManDataStore.AttributeReadOnly &&
					attr.Name != ConManDataStore.AttributeProtected)
				{
					// InnerText of an attribute is its value.
					list.Add(attr.InnerText);
				}
			}
			return list;
		}

		/// <summary>
		/// Returns an enumeration of all attribute names of a file node
		/// </summary>
		/// <returns>An IEnumerable containing strings of attribute names.</returns>
		public IEnumerable EnumerateAttributeNames()
		{
			ArrayList list = new ArrayList();

			// Enumerate over each attribute in the XML element.
			// Add it to the list.
			foreach(XmlAttribute attr in m_XmlNode.Attributes)
			{
				// We don't want these three attributes. 
				if (attr.Name != ConManDataStore.AttributeName && 
					attr.Name != ConManDataStore.AttributeReadOnly &&
					attr.Name != ConManDataStore.AttributeProtected)
				{
					list.Add(attr.Name);
				}
			}
			return list;
		}
	}
}
