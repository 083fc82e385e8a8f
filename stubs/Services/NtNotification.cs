// Stands in for one push notification received by the device.
public class NtNotification
{
	public string mAlertText;
}
