using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Small helpers of the game.
/// </summary>
public class UtUtilities
{
	public static bool IsConnectedToWWW()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static bool IsValidEmail(string inEmail)
	{
		return inEmail != null && Regex.IsMatch(inEmail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	/// <summary>The player's locale as the web service takes it; the game ships English only.</summary>
	public static string GetLocaleLanguage()
	{
		return LocaleData.LOCALE;
	}

	/// <summary>The locale as used in content paths ("en-US").</summary>
	public static string GetLocaleLanguageV2()
	{
		return LocaleData.LOCALE;
	}

	public static string GetUniqueID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static void Shuffle<T>(IList<T> inList)
	{
		for (int i = inList.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T t = inList[i];
			inList[i] = inList[j];
			inList[j] = t;
		}
	}

	public static string SerializeToString(object inObject)
	{
		XmlSerializer serializer = new XmlSerializer(inObject.GetType());
		using (StringWriter writer = new StringWriter())
		{
			serializer.Serialize(writer, inObject);
			return writer.ToString();
		}
	}

	/// <summary>Sets the main texture of material inMaterialIndex of the object's renderer.</summary>
	public static void SetObjectTexture(GameObject inObject, int inMaterialIndex, Texture inTexture)
	{
		inObject.GetComponent<Renderer>().materials[inMaterialIndex].mainTexture = inTexture;
	}

	/// <summary>A message box with an OK button (the device's alert).</summary>
	public static void Alert(string inTitle, string inMessage)
	{
		EtceteraAndroid.showAlert(inTitle, inMessage, "OK");
	}
}
