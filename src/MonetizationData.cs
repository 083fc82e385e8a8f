using System;
using System.Xml.Serialization;

/// <summary>
/// The monetization prompts (register, upgrade, external link, rate the app) and the content
/// that is free without the full version, loaded from RS_DATA/MonetizationData.xml by Init.
/// </summary>
[XmlRoot("MonetizationData")]
public class MonetizationData
{
	[XmlElement("Prompt")]		public PromptMsg[] _Prompts;
	[XmlElement("FreeContent")]	public string[] _FreeContent;

	private static string mDataURL = "RS_DATA/MonetizationData.xml";
	private static MonetizationData mData = null;
	private static int mNextPrompt = 0;

	public static bool pIsReady
	{
		get { return mData != null; }
	}

	public static void Init()
	{
		if (mData != null)
		{
			return;
		}
		RsResourceManager.LoadXml<MonetizationData>(mDataURL, inData => mData = inData);
	}


	/// <summary>
	/// The prompts take turns: each call gives the next one of the data, or null when there are
	/// none (or the data is not loaded).
	/// </summary>
	public static PromptMsg GetMonetizationMessagePrompt()
	{
		if (mData == null || mData._Prompts == null)
		{
			return null;
		}
		PromptMsg msg = mData._Prompts[mNextPrompt % mData._Prompts.Length];
		mNextPrompt++;
		return msg;
	}

	/// <summary>
	/// Whether the content (a lesson table name) is free without the full version.
	/// </summary>
	public static bool IsContentFree(string inContentID)
	{
		return mData != null && mData._FreeContent != null && Array.IndexOf(mData._FreeContent, inContentID) >= 0;
	}
}
