/*
 * Tests the store as a whole. Saved changes across all four containers must reach the files and a
 * second store, and Reload must drop unsaved ones. It also covers loading errors, the exception
 * messages and HResults, and the category attribute.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

public class StoreTests
{
	[Fact]
	public void SavedChangesAreFoundAfterReloadAndUnsavedOnesAreDropped()
	{
		// The prefix lets a second store open the same files below.
		IConManDataStore store = StoreCopy.Load(out string szPrefix);
		store.Platforms.AddPlatform("Pocket").AddProperty("CPU", "ARM");
		store.Transports.AddTransport("TCP");
		store.Startups.AddStartup("Boot");
		store.Packages.AddPackage("Tools");
		store.Save();
		// This platform is added after Save, so the Reload below drops it.
		store.Platforms.AddPlatform("Unsaved");

		store.Reload();

		Assert.Equal(new[] { "Pocket" }, store.Platforms.EnumeratePlatformNames().Cast<string>());
		IConManDataStore other = new ConManDataStore();
		other.Load(szPrefix);
		Assert.Equal("ARM", other.Platforms.FindPlatform("Pocket").FindProperty("CPU"));
		Assert.NotNull(other.Transports.FindTransport("TCP"));
		Assert.NotNull(other.Startups.FindStartup("Boot"));
		Assert.NotNull(other.Packages.FindPackage("Tools"));
	}

	[Fact]
	public void LoadingErrors()
	{
		IConManDataStore store = new ConManDataStore();
		// Before Load the containers are null, and Reload throws.
		Assert.Null(store.Platforms);
		Assert.Throws<ConManDataStoreNotLoadedException>(() => store.Reload());

		string szMissing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "dev");
		// The GUID folder is never created, so loading fails and the message names Platform.
		StoreLoadingException e = Assert.Throws<StoreLoadingException>(() => store.Load(szMissing));
		Assert.Contains("Platform", e.Message);
	}

	[Fact]
	public void ExceptionMessagesComeFromTheResourceAssemblyWithTheirOwnHResults()
	{
		IPackageContainer packages = StoreCopy.Load().Packages;
		packages.AddPackage("Tools");

		AlreadyExistsException exists = Assert.Throws<AlreadyExistsException>(() => packages.AddPackage("tools"));
		// The message keeps the case of the name as passed.
		Assert.Equal("Package error: tools", exists.Message);

		DataStoreException[] exceptions = new DataStoreException[] {
			new DataStoreException(), new ReadOnlyException(), new ProtectedException(),
			new InvalidNodeWrapException(), new NotFoundException(), new ArgumentErrorException(),
			new ConManDataStoreNotLoadedException(), new DataStoreLoadedException(),
			new StoreLoadingException("Platform"), new NoNameSupportException(), new AlreadyExistsException() };
		Assert.Equal("The item is read-only.", exceptions[1].Message);
		Assert.Equal("Unable to load store (Platform)", exceptions[8].Message);
		// Each message is checked against the Unable to get string text, and every type's HResult
		// must differ from all the others.
		Assert.All(exceptions, e => Assert.DoesNotContain("Unable to get string", e.Message));
		Assert.Equal(exceptions.Length, exceptions.Select(e => e.HResult).Distinct().Count());
	}

	[Fact]
	public void CategoryAttributesKeepGivenTextAndLocalizeIds()
	{
		// Plain text comes back as given, while SR.TagPlatform comes back as Platform.
		Assert.Equal("Connection", new SRCategoryAttribute("Connection").Category);
		Assert.Equal("Platform", new SRCategoryAttribute(SR.TagPlatform).Category);
	}
}
