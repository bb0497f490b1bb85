/*
 * Tests transports and startups in both places they live. In the store-wide containers it covers
 * name lookup, enumeration, And and Or matching, matching against a device, Version and removal.
 * In a device's own settings it covers the same lookups, where a null value in an Or match stands
 * for a missing property. Transports and startups are checked the same way.
 */
using System.Linq;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

public class TransportStartupTests
{
	/// <summary>
	/// A device whose CPU, ARM, comes from its platform.
	/// </summary>
	private static IDevice NewArmDevice(IConManDataStore store)
	{
		IPlatform platform = store.Platforms.AddPlatform("Pocket");
		platform.AddProperty("CPU", "ARM");
		// The device is added without a CPU property of its own.
		return platform.AddDevice("Phone");
	}

	[Fact]
	public void TransportContainerAndItsMatchAgainstADevice()
	{
		IConManDataStore store = StoreCopy.Load();
		ITransportContainer transports = store.Transports;
		transports.AddTransport("TCP").AddProperty("CPU", "ARM");
		transports.AddTransport("USB").AddProperty("CPU", "x86");
		transports.AddTransport("Serial");

		Assert.Equal("TCP", transports.FindTransport("tcp").Name);
		// Names come back newest first: Serial was added last.
		Assert.Equal(new[] { "Serial", "USB", "TCP" }, transports.EnumerateTransportNames().Cast<string>());
		Assert.Equal(3, transports.EnumerateTransports().Cast<ITransport>().Count());
		Assert.Equal(new[] { "USB" }, transports.EnumerateMatchingTransportsAnd(new string[] { "CPU" }, new string[] { "x86" }).Cast<ITransport>().Select(t => t.Name));
		// A name may appear twice: TCP matches CPU ARM and USB matches CPU x86, while Serial, with
		// no CPU, matches neither.
		Assert.Equal(new[] { "USB", "TCP" }, transports.EnumerateMatchingTransportsOr(new string[] { "CPU", "CPU" }, new string[] { "x86", "ARM" }).Cast<ITransport>().Select(t => t.Name));

		IDevice device = NewArmDevice(store);
		// The device has no CPU of its own, so TCP matching ARM shows the match reads the value
		// through the device's platform; Serial, which lacks CPU, is not returned.
		Assert.Equal(new[] { "TCP" }, transports.EnumerateTransportsAgainstDevice(device, new string[] { "CPU" }).Cast<ITransport>().Select(t => t.Name));
		// An empty name list is refused.
		Assert.Throws<ArgumentErrorException>(() => transports.EnumerateTransportsAgainstDevice(device, new string[0]));

		transports.Version = "3";
		Assert.Equal("3", transports.Version);
		transports.RemoveTransport("Serial");
		Assert.Null(transports.FindTransport("Serial"));
		// Removing twice throws, and duplicate names are checked without regard to case.
		Assert.Throws<NotFoundException>(() => transports.RemoveTransport("Serial"));
		Assert.Throws<AlreadyExistsException>(() => transports.AddTransport("usb"));
	}

	[Fact]
	public void DeviceTransportSettings()
	{
		// These settings belong to the one device, apart from the store-wide container.
		ITransportSettings settings = NewArmDevice(StoreCopy.Load()).TransportSettings;
		settings.AddTransport("TCP").AddProperty("Port", "5655");
		settings.AddTransport("USB");

		Assert.Equal("5655", settings.FindTransport("tcp").FindProperty("Port"));
		Assert.Equal(new[] { "USB", "TCP" }, settings.EnumerateTransportNames().Cast<string>());
		Assert.Equal(new[] { "TCP" }, settings.EnumerateMatchingTransportsAnd(new string[] { "Port" }, new string[] { "5655" }).Cast<ITransport>().Select(t => t.Name));
		// A null value matches USB, the transport with no Port property, and not TCP, whose Port
		// is 5655.
		Assert.Equal(new[] { "USB" }, settings.EnumerateMatchingTransportsOr(new string[] { "Port" }, new string[] { null }).Cast<ITransport>().Select(t => t.Name));
		settings.FindTransport("TCP").Protected = true;
		// Protected on a transport in the settings blocks its removal.
		Assert.Throws<ProtectedException>(() => settings.RemoveTransport("TCP"));
		Assert.Throws<AlreadyExistsException>(() => settings.AddTransport("usb"));
		settings.RemoveTransport("USB");
		// Removing an unprotected entry still works beside a protected one.
		Assert.Equal(new[] { "TCP" }, settings.EnumerateTransports().Cast<ITransport>().Select(t => t.Name));
	}

	[Fact]
	public void StartupContainerAndItsMatchAgainstADevice()
	{
		IConManDataStore store = StoreCopy.Load();
		IStartupContainer startups = store.Startups;
		startups.AddStartup("Boot").AddProperty("CPU", "ARM");
		startups.AddStartup("Launch").AddProperty("CPU", "x86");

		Assert.Equal("Boot", startups.FindStartup("BOOT").Name);
		// Names come back newest first, as for transports.
		Assert.Equal(new[] { "Launch", "Boot" }, startups.EnumerateStartupNames().Cast<string>());
		Assert.Equal(2, startups.EnumerateStartups().Cast<IStartup>().Count());
		Assert.Equal(new[] { "Boot" }, startups.EnumerateMatchingStartupsAnd(new string[] { "CPU" }, new string[] { "ARM" }).Cast<IStartup>().Select(s => s.Name));
		Assert.Equal(new[] { "Launch" }, startups.EnumerateMatchingStartupsOr(new string[] { "CPU" }, new string[] { "x86" }).Cast<IStartup>().Select(s => s.Name));

		IDevice device = NewArmDevice(store);
		// Boot matches the ARM the device takes from its platform; Launch, with CPU x86, does not.
		Assert.Equal(new[] { "Boot" }, startups.EnumerateStartupsAgainstDevice(device, new string[] { "CPU" }).Cast<IStartup>().Select(s => s.Name));
		Assert.Throws<ArgumentErrorException>(() => startups.EnumerateStartupsAgainstDevice(device, new string[0]));

		// Version is read back as set, as for the transport container.
		startups.Version = "4";
		Assert.Equal("4", startups.Version);
		startups.RemoveStartup("Launch");
		Assert.Throws<NotFoundException>(() => startups.RemoveStartup("Launch"));
		Assert.Throws<AlreadyExistsException>(() => startups.AddStartup("boot"));
	}

	[Fact]
	public void DeviceStartupSettings()
	{
		IStartupSettings settings = NewArmDevice(StoreCopy.Load()).StartupSettings;
		settings.AddStartup("Boot").AddProperty("Wait", "5");
		settings.AddStartup("Launch");

		Assert.Equal("5", settings.FindStartup("boot").FindProperty("Wait"));
		Assert.Equal(new[] { "Launch", "Boot" }, settings.EnumerateStartupNames().Cast<string>());
		Assert.Equal(new[] { "Boot" }, settings.EnumerateMatchingStartupsAnd(new string[] { "Wait" }, new string[] { "5" }).Cast<IStartup>().Select(s => s.Name));
		// As with transport settings, a null value picks the startup lacking Wait, here Launch.
		Assert.Equal(new[] { "Launch" }, settings.EnumerateMatchingStartupsOr(new string[] { "Wait" }, new string[] { null }).Cast<IStartup>().Select(s => s.Name));
		settings.FindStartup("Boot").Protected = true;
		// The protected Boot can't be removed, but Launch can.
		Assert.Throws<ProtectedException>(() => settings.RemoveStartup("Boot"));
		Assert.Throws<AlreadyExistsException>(() => settings.AddStartup("launch"));
		settings.RemoveStartup("Launch");
		Assert.Equal(new[] { "Boot" }, settings.EnumerateStartups().Cast<IStartup>().Select(s => s.Name));
	}
}
