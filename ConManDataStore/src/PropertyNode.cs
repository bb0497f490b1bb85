using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for PropertyNode.
	/// </summary>
	internal class PropertyNode : Node
	{
		/// <summary>
		/// Constructs a Property node wrapper, given a specified XmlNode and 
		/// its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of type TagProperty.</param>
		/// <param name="ds">The store to which this node belongs.</param>
		internal PropertyNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// Make sure it matches the Property tag type.
			if (node.Name != ConManDataStore.TagProperty)
			{
				// Only Property elements may be wrapped, so Value always reads and writes a
				// property's text.
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// Property that represents the value of a device's property.
		/// For example:
		///		<Property>
		///			Sample Device
		///		</Property>
		///	The "Sample Device" string is the value.
		/// </summary>
		internal string Value
		{
			get 
			{ 
				// InnerText joins all descendant text, and any whitespace around the text in the
				// file is kept as part of the value.
				return m_XmlNode.InnerText; 
			}

			set 
			{
				// Setting InnerText replaces all child content of the property with one text node.
				m_XmlNode.InnerText = value;
			}
		}
	}
}
