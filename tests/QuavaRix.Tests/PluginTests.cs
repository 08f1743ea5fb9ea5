/*
 * Checks that the device-name query reports a device that is not a phone.
 */
using RebelWP8Kit;
using Xunit;

public class PluginTests
{
	[Fact]
	public void DeviceNameSaysThisIsNoWindowsPhone()
	{
		Assert.Equal("Not a Windows Phone", DeviceInfo.GetDeviceName);
	}
}
