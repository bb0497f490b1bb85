using System.Xml;

namespace Microsoft.VisualStudio.DeviceConnectivity
{
	/// <summary>
	/// Summary description for StartupNode.
	/// </summary>
	internal class StartupNode : Node, IStartup
	{
		/// <summary>
		/// Constructs a startup node wrapper node, given a specified 
		/// XmlNode and its associated store. 
		/// </summary>
		/// <param name="node">An XmlNode that must be of TagStartup type.</param>
		/// <param name="ds">The DataStore to which the startup node belongs.</param>
		internal StartupNode(XmlNode node, DataStore ds) : base(node, ds)
		{
			if (node.Name != ConManDataStore.TagStartup)
			{
				throw new InvalidNodeWrapException();
			}
		}

		/// <summary>
		/// This function determines if a startup is valid for the 
		/// attributes specified in the given array. 
		/// </summary>
		/// <param name="dev">IDevice interface to a device.</param>
		/// <param name="aszPropNames">A array of strings property names.</param>
		/// <returns>True if matches, false if no.</returns> 
		internal bool MatchDevice(IDevice dev, string[] aszPropNames)
		{
			bool bMatch = true;
			// An empty name array matches every device.
			foreach (string name in aszPropNames)
			{
				// A property that is absent on both the device and the startup, where both lookups
				// return null, counts as a match.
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
