/*
 * Checks the INode members on a device taken from a fresh store copy. It covers the property
 * operations, the per-property ReadOnly and Protected flags, the node's own flags and name, and
 * reading an inserted XML fragment as a property. Each assertion pins either a result or the
 * exception type expected for a misuse.
 */
using System.Linq;
using System.Xml;
using Microsoft.VisualStudio.DeviceConnectivity;
using Xunit;

/// <summary>
/// The INode members that every node has, tried on a device.
/// </summary>
public class NodeTests
{
	private static IDevice NewDevice()
	{
		// Each test gets its own copy of the store, so no test sees another's changes.
		return StoreCopy.Load().Platforms.AddPlatform("Pocket").AddDevice("Phone");
	}

	[Fact]
	public void PropertiesAreAddedFoundSetRenamedAndRemoved()
	{
		IDevice device = NewDevice();
		device.AddProperty("CPU", "ARM");
		device.AddProperty("OS", "CE");

		Assert.Equal("ARM", device.FindProperty("cpu"));
		// Names come back newest first: CPU was added before OS.
		Assert.Equal(new[] { "OS", "CPU" }, device.EnumeratePropertyNames().Cast<string>());
		device.SetPropertyValue("CPU", "x86");
		device.ChangePropertyName("CPU", "Processor");
		Assert.Null(device.FindProperty("CPU"));
		Assert.Equal("x86", device.FindProperty("Processor"));
		device.RemoveProperty("Processor");
		Assert.Null(device.FindProperty("Processor"));

		// The duplicate check ignores case, so os clashes with OS.
		Assert.Throws<AlreadyExistsException>(() => device.AddProperty("os", "NT"));
		Assert.Throws<NotFoundException>(() => device.SetPropertyValue("Missing", "x"));
		Assert.Throws<NotFoundException>(() => device.ChangePropertyName("Missing", "x"));
		Assert.Throws<NotFoundException>(() => device.RemoveProperty("Missing"));
		Assert.Throws<NotFoundException>(() => device.GetPropertyReadOnly("Missing"));
		Assert.Throws<ArgumentErrorException>(() => device.AddProperty("Name", null));
	}

	[Fact]
	public void PropertyFlagsGuardTheirOwnProperty()
	{
		IDevice device = NewDevice();
		device.AddProperty("CPU", "ARM");
		device.AddProperty("OS", "CE");
		Assert.False(device.GetPropertyReadOnly("CPU"));

		// ReadOnly blocks setting the value and renaming, while Protected blocks removal; the
		// asserts below show that neither flag blocks what the other guards.
		device.SetPropertyReadOnly("CPU", true);
		device.SetPropertyProtected("OS", true);

		Assert.True(device.GetPropertyReadOnly("CPU"));
		Assert.False(device.GetPropertyProtected("CPU"));
		Assert.True(device.GetPropertyProtected("OS"));
		Assert.Throws<ReadOnlyException>(() => device.SetPropertyValue("CPU", "x86"));
		Assert.Throws<ReadOnlyException>(() => device.ChangePropertyName("CPU", "Processor"));
		Assert.Throws<ProtectedException>(() => device.RemoveProperty("OS"));
		device.SetPropertyValue("OS", "NT");
		device.RemoveProperty("CPU");
		Assert.Equal(new[] { "OS" }, device.EnumeratePropertyNames().Cast<string>());
	}

	[Fact]
	public void NodeFlagsAndName()
	{
		IDevice device = NewDevice();
		device.Name = "Handheld";
		Assert.Equal("Handheld", device.ParentPlatform.FindDevice("handheld").Name);

		device.ReadOnly = true;
		device.Protected = true;
		Assert.True(device.ReadOnly);
		Assert.True(device.Protected);
		Assert.Throws<ReadOnlyException>(() => device.Name = "Other");
		// Protected on the device itself makes its platform refuse to remove it.
		Assert.Throws<ProtectedException>(() => device.ParentPlatform.RemoveDevice("Handheld"));

		// Only ReadOnly is cleared, and renaming works again while the device stays protected.
		device.ReadOnly = false;
		device.Name = "Other";
		Assert.Equal("Other", device.Name);
	}

	[Fact]
	public void InsertedXmlIsReadAsNodes()
	{
		IDevice device = NewDevice();
		// The fragment's ReadOnly attribute becomes the property's flag, as the next assertions
		// check.
		device.InsertXmlFragment("<Property Name=\"CPU\" ReadOnly=\"true\" Protected=\"false\">ARM</Property>");

		Assert.Equal("ARM", device.FindProperty("CPU"));
		Assert.True(device.GetPropertyReadOnly("CPU"));
		// ThrowsAny also lets a subclass of XmlException pass for the malformed fragment.
		Assert.ThrowsAny<XmlException>(() => device.InsertXmlFragment("<Property"));
	}
}
