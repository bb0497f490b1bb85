/*
 * Tests the platform container and what hangs under a platform. It covers adding, finding,
 * enumerating and removing platforms, the container's Version, the errors it raises and matching
 * by property pairs. It also checks devices and their inherited properties, and the type to
 * architecture map after a save and reload.
 */
using System.Linq;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

public class PlatformTests
{
	[Fact]
	public void PlatformsAreAddedFoundEnumeratedAndRemoved()
	{
		IPlatformContainer platforms = StoreCopy.Load().Platforms;
		IPlatform pocket = platforms.AddPlatform("Pocket");
		platforms.AddPlatform("Smart");

		Assert.Equal("Pocket", platforms.FindPlatform("POCKET").Name);
		Assert.Null(platforms.FindPlatform("Other"));
		// Both enumerations return newest first, so Smart comes ahead of Pocket.
		Assert.Equal(new[] { "Smart", "Pocket" }, platforms.EnumeratePlatformNames().Cast<string>());
		Assert.Equal(new[] { "Smart", "Pocket" }, platforms.EnumeratePlatforms().Cast<IPlatform>().Select(p => p.Name));

		platforms.RemovePlatform("pocket");
		Assert.Equal(new[] { "Smart" }, platforms.EnumeratePlatformNames().Cast<string>());

		// A fresh copy of the shipped store has no Version, and setting it twice keeps the last
		// value.
		Assert.Null(platforms.Version);
		platforms.Version = "1.0";
		platforms.Version = "2.0";
		Assert.Equal("2.0", platforms.Version);
	}

	[Fact]
	public void PlatformErrors()
	{
		IPlatformContainer platforms = StoreCopy.Load().Platforms;
		platforms.AddPlatform("Pocket").Protected = true;

		Assert.Throws<AlreadyExistsException>(() => platforms.AddPlatform("pocket"));
		Assert.Throws<ProtectedException>(() => platforms.RemovePlatform("Pocket"));
		NotFoundException e = Assert.Throws<NotFoundException>(() => platforms.RemovePlatform("Other"));
		// The not-found message names the missing platform.
		Assert.Contains("Other", e.Message);
		Assert.Throws<ArgumentErrorException>(() => platforms.AddPlatform(null));
		// The refused removal leaves the protected platform in place.
		Assert.NotNull(platforms.FindPlatform("Pocket"));

		// The shipped root carries no ReadOnly attribute, and UpdateAttribute creates none.
		Assert.Throws<NoNameSupportException>(() => platforms.ReadOnly = true);
	}

	[Fact]
	public void MatchingTakesAllPairsForAndAndAnyPairForOr()
	{
		IPlatformContainer platforms = StoreCopy.Load().Platforms;
		IPlatform arm = platforms.AddPlatform("Arm");
		arm.AddProperty("CPU", "ARM");
		arm.AddProperty("OS", "CE");
		platforms.AddPlatform("X86").AddProperty("CPU", "x86");
		string[] aszNames = new string[] { "CPU", "OS" };

		// Traced with CPU and OS: And with ARM, CE matches Arm only, since X86 has no OS. And with
		// x86, CE matches none. Or with x86, CE matches X86 through CPU and Arm through OS, newest
		// first.
		Assert.Equal(new[] { "Arm" }, platforms.EnumerateMatchingPlatformsAnd(aszNames, new string[] { "ARM", "CE" }).Cast<IPlatform>().Select(p => p.Name));
		Assert.Empty(platforms.EnumerateMatchingPlatformsAnd(aszNames, new string[] { "x86", "CE" }));
		Assert.Equal(new[] { "X86", "Arm" }, platforms.EnumerateMatchingPlatformsOr(aszNames, new string[] { "x86", "CE" }).Cast<IPlatform>().Select(p => p.Name));
		// With no pairs, And matches every platform and Or matches none.
		Assert.Equal(2, platforms.EnumerateMatchingPlatformsAnd(new string[0], new string[0]).Cast<object>().Count());
		Assert.Empty(platforms.EnumerateMatchingPlatformsOr(new string[0], new string[0]));

		// Names and values must have the same length, and a null array is refused.
		Assert.Throws<ArgumentErrorException>(() => platforms.EnumerateMatchingPlatformsAnd(aszNames, new string[] { "ARM" }));
		Assert.Throws<ArgumentErrorException>(() => platforms.EnumerateMatchingPlatformsOr(null, new string[0]));
	}

	[Fact]
	public void DevicesLiveUnderTheirPlatform()
	{
		IPlatform platform = StoreCopy.Load().Platforms.AddPlatform("Pocket");
		platform.AddProperty("CPU", "ARM");
		IDevice phone = platform.AddDevice("Phone");
		phone.AddProperty("OS", "CE");
		platform.AddDevice("Emulator").AddProperty("OS", "Emu");

		Assert.Equal("Phone", platform.FindDevice("phone").Name);
		Assert.Equal(new[] { "Emulator", "Phone" }, platform.EnumerateDeviceNames().Cast<string>());
		Assert.Equal(new[] { "Emulator", "Phone" }, platform.EnumerateDevices().Cast<IDevice>().Select(d => d.Name));
		// Only Phone has OS equal to CE.
		Assert.Equal(new[] { "Phone" }, platform.EnumerateMatchingDevicesAnd(new string[] { "OS" }, new string[] { "CE" }).Cast<IDevice>().Select(d => d.Name));
		Assert.Equal(new[] { "Emulator" }, platform.EnumerateMatchingDevicesOr(new string[] { "OS", "CPU" }, new string[] { "Emu", "x86" }).Cast<IDevice>().Select(d => d.Name));

		// A property the device lacks is taken from its platform, while one the device has comes
		// from the device.
		Assert.Equal("ARM", phone.FindInheritedProperty("CPU"));
		Assert.Equal("CE", phone.FindInheritedProperty("OS"));
		// FindProperty, unlike FindInheritedProperty, doesn't look at the platform.
		Assert.Null(phone.FindProperty("CPU"));
		// Returns null when neither the device nor its platform has the name.
		Assert.Null(phone.FindInheritedProperty("Missing"));
		Assert.Equal("Pocket", phone.ParentPlatform.Name);

		Assert.Throws<AlreadyExistsException>(() => platform.AddDevice("PHONE"));
		platform.RemoveDevice("Phone");
		Assert.Null(platform.FindDevice("Phone"));
		Assert.Throws<NotFoundException>(() => platform.RemoveDevice("Phone"));
	}

	[Fact]
	public void TypeToArchitectureMapHoldsProperties()
	{
		IConManDataStore store = StoreCopy.Load();
		ITypeToArchitectureMap map = store.Platforms.AddPlatform("Pocket").TypeToArchitectureMap;
		map.AddProperty("ARMV4I", "ARM");
		store.Save();
		store.Reload();

		map = store.Platforms.FindPlatform("Pocket").TypeToArchitectureMap;
		// After the reload the map is found under the name Default, and its keys ignore case.
		Assert.Equal("Default", map.Name);
		Assert.Equal("ARM", map.FindProperty("armv4i"));
	}
}
