using System.Xml;
using UnityEngine;

/// <summary>
/// The product's settings, read on first use from the TextAsset "ProductConfig" (src/Resources/ProductConfig.xml):
///   &lt;ProductConfig&gt;&lt;AppName/&gt;&lt;ProductVersion/&gt;&lt;ServerType/&gt;&lt;Secret/&gt;&lt;ApiKey/&gt;&lt;/ProductConfig&gt;
/// Secret is the key that the remembered log-ins are encrypted with (TripleDES). pToken is the web-service token
/// of the logged-in player.
/// </summary>
public class ProductConfig
{
	static bool mIsLoaded = false;
	static bool mIsReady = false;
	static string mAppName, mProductVersion, mServerType, mSecret, mApiKey;
	static string mToken = string.Empty;
	static int mTokenWorld = -1;

	static void Read()
	{
		if (mIsLoaded)
			return;
		mIsLoaded = true;
		TextAsset file = Resources.Load("ProductConfig") as TextAsset;
		if (file == null)
		{
			UtDebug.LogError("ProductConfig: no settings file ProductConfig");
			return;
		}
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(file.text);
		XmlElement root = doc.DocumentElement;
		mAppName = root["AppName"].InnerText.Trim();
		mProductVersion = root["ProductVersion"].InnerText.Trim();
		mServerType = root["ServerType"].InnerText.Trim();
		mSecret = root["Secret"].InnerText.Trim();
		mApiKey = root["ApiKey"].InnerText.Trim();
		mIsReady = true;
	}

	public static bool pIsReady
	{
		get { Read(); return mIsReady; }
	}

	public static string pAppName
	{
		get { Read(); return mAppName; }
	}

	public static string pProductVersion
	{
		get { Read(); return mProductVersion; }
	}

	public static string pServerType
	{
		get { Read(); return mServerType; }
	}

	public static string pSecret
	{
		get { Read(); return mSecret; }
	}

	public static string pApiKey
	{
		get { Read(); return mApiKey; }
	}

	public static string pToken
	{
		get { CheckTokenWorld(); return mToken; }
		set { CheckTokenWorld(); mToken = value; }
	}

	static void CheckTokenWorld()
	{
		// A reset engine world is a new run of the game: no one is logged in.
		if (mTokenWorld != RsResourceManager.pWorld)
		{
			mTokenWorld = RsResourceManager.pWorld;
			mToken = string.Empty;
		}
	}

	public static void OnGetToken(string inToken)
	{
		pToken = inToken;
	}
}
