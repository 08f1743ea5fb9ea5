/*
 * Exposes a static property that always returns the same fixed device-name string, whatever the
 * device.
 */
namespace RebelWP8Kit
{
    public class DeviceInfo
    {
        public static string GetDeviceName
        {
            get
            {
                return "Not a Windows Phone";
            }
        }
    }
}
