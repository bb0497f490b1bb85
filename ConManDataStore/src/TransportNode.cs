using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for TransportNode.
	/// </summary>
	internal class TransportNode : Node, ITransport
	{
		/// <summary>
		/// Constructs a transport node wrapper node, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagTransport type.</param>
		/// <param name="ds">The DataStore to which the transport node belongs.</param>
		internal TransportNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			if (node.Name != ConManDataStore.TagTransport)
			{
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// This function determines if a transport is valid for the 
		/// attributes specified in the given array. 
		/// </summary>
		/// <param name="dev">IDevice interface to a device.</param>
		/// <param name="aszPropNames">A array of strings property names.</param>
		/// <returns>True if matches, false if no.</returns> 
		internal bool MatchDevice(IDevice dev, string[] aszPropNames)
		{
			bool bMatch = true;
			// An empty name array matches every device, because the loop never runs.
			foreach (string name in aszPropNames)
			{
				// The != here compares whatever FindInheritedProperty and FindProperty return. A
				// name missing on both sides gives two nulls, which counts as a match.
				if (dev.FindInheritedProperty(name) != this.FindProperty(name))
				{
					bMatch = false;
					break;
				}
			}
			return bMatch;
		}
	}
}
