/*
 * Stand-in of the device's account bridge: this device has no account addresses.
 */
public class OSHookBridge
{
	public static string getEmails()
	{
		return string.Empty;
	}
}
