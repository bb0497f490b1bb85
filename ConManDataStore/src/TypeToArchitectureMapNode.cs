using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for TypeToArchitectureMapNode.
	/// </summary>
	internal class TypeToArchitectureMapNode : Node, ITypeToArchitectureMap
	{
		/// <summary>
		/// Constructs a typearch object, given a Node, and a device store pointer. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagTypeToArchitectureMap type.</param> 
		/// <param name="ds">The DataStore to which the XmlNode belongs.</param>
		internal TypeToArchitectureMapNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			// Only TypeToArchitectureMap elements may be wrapped, which PlatformNode's map lookup
			// relies on.
			if (node.Name != ConManDataStore.TagTypeToArchitectureMap)
			{
				throw new InvalidNodeWrapException();
			}
		}
	}
}
