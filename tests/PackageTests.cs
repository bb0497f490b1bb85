/*
 * Exercises the package tree: packages in their container, package types under a package, and the
 * files of a package type with their attributes. Package types are found either by name or by
 * property pairs. The files are checked after a save and reload, so they go through the stored
 * files.
 */
using System.Linq;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

public class PackageTests
{
	[Fact]
	public void PackagesAndTheirTypes()
	{
		IPackageContainer packages = StoreCopy.Load().Packages;
		IPackage tools = packages.AddPackage("Tools");
		packages.AddPackage("Runtime");

		Assert.Equal("Tools", packages.FindPackage("tools").Name);
		// Both package names and package type names enumerate newest first.
		Assert.Equal(new[] { "Runtime", "Tools" }, packages.EnumeratePackageNames().Cast<string>());
		Assert.Equal(2, packages.EnumeratePackages().Cast<IPackage>().Count());
		packages.Version = "5";
		Assert.Equal("5", packages.Version);

		tools.AddPackageType("ARM").AddProperty("CPU", "ARM");
		tools.AddPackageType("X86").AddProperty("CPU", "x86");
		Assert.Equal("ARM", tools.FindPackageTypeByName("arm").Name);
		// FindPackageType returns the type whose CPU property equals x86; when no type matches, it
		// returns null, as the next line checks.
		Assert.Equal("X86", tools.FindPackageType(new string[] { "CPU" }, new string[] { "x86" }).Name);
		Assert.Null(tools.FindPackageType(new string[] { "CPU" }, new string[] { "MIPS" }));
		Assert.Equal(new[] { "X86", "ARM" }, tools.EnumeratePackageTypeNames().Cast<string>());
		Assert.Equal(2, tools.EnumeratePackageTypes().Cast<IPackageType>().Count());

		AlreadyExistsException e = Assert.Throws<AlreadyExistsException>(() => tools.AddPackageType("arm"));
		// The message carries the name as passed, arm, not the stored ARM.
		Assert.Equal("Package type error: arm", e.Message);
		tools.RemovePackageType("X86");
		Assert.Throws<NotFoundException>(() => tools.RemovePackageType("X86"));
		packages.RemovePackage("Runtime");
		Assert.Throws<NotFoundException>(() => packages.RemovePackage("Runtime"));
	}

	[Fact]
	public void PackageTypeFilesAndTheirAttributes()
	{
		IConManDataStore store = StoreCopy.Load();
		IFileContainer files = store.Packages.AddPackage("Tools").AddPackageType("ARM").Files;
		IFile file = files.AddFile(@"bin\agent.exe");
		files.AddFile(@"bin\agent.dll");
		file.AddAttribute("Target", @"\Windows");
		file.AddAttribute("Size", "100");
		store.Save();
		store.Reload();

		files = store.Packages.FindPackage("Tools").FindPackageTypeByName("ARM").Files;
		// Files still enumerate newest first after the reload, so agent.dll comes ahead of
		// agent.exe.
		Assert.Equal(new[] { @"bin\agent.dll", @"bin\agent.exe" }, files.EnumerateFileNames().Cast<string>());
		Assert.Equal(2, files.EnumerateFiles().Cast<IFile>().Count());
		file = files.FindFile(@"BIN\AGENT.EXE");
		Assert.Equal(@"\Windows", file.FindAttribute("Target"));
		// Attributes keep insertion order, unlike files: Target was added before Size.
		Assert.Equal(new[] { "Target", "Size" }, file.EnumerateAttributeNames().Cast<string>());
		Assert.Equal(new[] { @"\Windows", "100" }, file.EnumerateAttributeValues().Cast<string>());

		file.RemoveAttribute("Size");
		Assert.Null(file.FindAttribute("Size"));
		Assert.Throws<NotFoundException>(() => file.RemoveAttribute("Size"));
		AlreadyExistsException e = Assert.Throws<AlreadyExistsException>(() => file.AddAttribute("Target", "x"));
		// Attribute duplicates use a different message form from the package type duplicates
		// above.
		Assert.Equal("The property Target already exists.", e.Message);
		// Name, ReadOnly and Protected are refused as attribute names on both add and remove, with
		// NoNameSupportException rather than AlreadyExistsException or NotFoundException.
		foreach (string szReserved in new string[] { "Name", "ReadOnly", "Protected" })
		{
			Assert.Throws<NoNameSupportException>(() => file.AddAttribute(szReserved, "x"));
			Assert.Throws<NoNameSupportException>(() => file.RemoveAttribute(szReserved));
		}

		// File names clash regardless of case.
		Assert.Throws<AlreadyExistsException>(() => files.AddFile(@"bin\AGENT.dll"));
		files.RemoveFile(@"bin\agent.dll");
		Assert.Null(files.FindFile(@"bin\agent.dll"));
		Assert.Throws<NotFoundException>(() => files.RemoveFile(@"bin\agent.dll"));
	}
}
