using System;
using System.IO;
using Microsoft.VisualStudio.DeviceConnectivity;

/// <summary>
/// Loads a fresh copy of the shipped empty store, so the shipped files stay empty.
/// </summary>
internal static class StoreCopy
{
	internal static IConManDataStore Load(out string szPrefix)
	{
		string szFolder = Path.Combine(Path.GetTempPath(), "conman-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(szFolder);
		foreach (string szFile in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
		{
			File.Copy(szFile, Path.Combine(szFolder, Path.GetFileName(szFile)));
		}

		szPrefix = Path.Combine(szFolder, "dev");
		IConManDataStore store = new ConManDataStore();
		store.Load(szPrefix);
		return store;
	}

	internal static IConManDataStore Load()
	{
		return Load(out string szPrefix);
	}
}
