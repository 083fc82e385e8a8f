using UnityEngine;

/// <summary>
/// Keeps the web service on the player's token: CheckToken hands the token that ProductConfig holds (set at log-in,
/// or through ProductStartup.OnGetToken) to WsWebService. With no token (no one logged in) there is nothing to do.
/// </summary>
public class WsTokenMonitor : MonoBehaviour
{
	public static void CheckToken()
	{
		if (!string.IsNullOrEmpty(ProductConfig.pToken))
			WsWebService.SetToken(ProductConfig.pToken);
	}
}
