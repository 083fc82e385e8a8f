/*
 * Loads the sticker book XML into a static instance and then starts StickerList. The cached copy
 * is stored in the game's PairData, not in PlayerPrefs. When offline, Init reuses that cached text
 * if there is any. Otherwise it requests the XML through RsResourceManager, and the callback
 * deserializes it, stores it in PairData, saves PairData and sets the ready flag.
 * GameSettings.pInstance must already hold its PairData before Init is called, because the cache
 * lookup goes through it. StickerThemeData describes one theme entry in the XML.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;

[XmlRoot(ElementName="StickerBookData", Namespace="")]
[Serializable]
public class StickerBookData
{
	/// <summary>
	/// Each StickerThemeData element under the root becomes one entry, with no wrapper element.
	/// </summary>
	[XmlElement(ElementName="StickerThemeData")]
	public StickerThemeData[] stickerThemeDataList;

	/// <summary>
	/// PairData key that holds the raw XML text from the last successful load.
	/// </summary>
	static string mKeyName = "STICKERBOOK";
	static string mStickerBookDataPath = "RS_DATA/StickerBookData.xml";
	
	static PairData mPairData;
	static StickerBookData mStickerBookData;
	static bool mIsReady = false;
	public static StickerBookData pStickerBookData
	{
		get{return mStickerBookData;}
	}
	
	public static bool pIsReady
	{
		get{return mIsReady;}
	}
	public static void Init()
	{
		// The PairData reference is fetched again on every call and reused later by the load
		// callback to store the XML.
		mPairData = GameSettings.pInstance.pPairData;
		if(mPairData == null)UtDebug.LogError("Pair Data is not ready");
		if(mStickerBookData == null && (mStickerBookDataPath != string.Empty))
		{
			if(!UtUtilities.IsConnectedToWWW())
			{
				if(mPairData.KeyExists(mKeyName))
				{
					// from PairData
					UtDebug.Log("Load Sticker Book Data from PairData");
					string lStickerBookDataContent = mPairData.GetStringValue(mKeyName, string.Empty);
					// An empty stored string falls back to the bundled XML instead of
					// deserializing nothing.
					if(lStickerBookDataContent != string.Empty)
					{
						UtDebug.Log("Sticker Book Data loaded \n"+lStickerBookDataContent);
						using(StringReader lReader = new StringReader(lStickerBookDataContent))
						{
							XmlSerializer lDeserializer = new XmlSerializer(typeof(StickerBookData));
							mStickerBookData = lDeserializer.Deserialize(lReader) as StickerBookData;

							mIsReady = true;
						}
						// StickerList.Init runs only after the data has been assigned and the
						// ready flag set, on both the cached path and the callback path.
						StickerList.Init();
					}
					else
					{
						// from local asset
						UtDebug.Log("Load Sticker Book Data from local XML");
						RsResourceManager.Load(mStickerBookDataPath,XmlLoadEventHandler);
					}
				}
				else
				{
					// from local asset
					UtDebug.Log("Load Sticker Book Data from local XML");
					RsResourceManager.Load(mStickerBookDataPath,XmlLoadEventHandler);
				}
			}
			else
			{
				// from CDN
				UtDebug.Log("Load Sticker Book Data from CDN");
				RsResourceManager.Load(mStickerBookDataPath,XmlLoadEventHandler);
			}
		}
	}
	
	/// <summary>
	/// Callback for RsResourceManager.Load. COMPLETE with content finishes the load; a null payload
	/// or ERROR requests the same path again, and other events are ignored.
	/// </summary>
	public static void XmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		switch (inEvent)
		{
		case RsResourceLoadEvent.COMPLETE:
			if(inObject != null)
			{
				UtDebug.Log("Sticker Book Data loaded \n"+(inObject as string));

				using(StringReader lReader = new StringReader(inObject as string))
				{
					XmlSerializer lDeserializer = new XmlSerializer(typeof(StickerBookData));
					mStickerBookData = lDeserializer.Deserialize(lReader) as StickerBookData;
					
					// SetValue alone only changes PairData in memory; SavePairData right after it
					// persists the new cache.
					mPairData.SetValue(mKeyName,inObject as string);
					GameSettings.pInstance.SavePairData();
				}
					
				mIsReady = true;

				StickerList.Init();
			}
			else	
			{
				// A null payload is retried the same way as an error.
				RsResourceManager.Load(mStickerBookDataPath,XmlLoadEventHandler);
			}
			break;
		case RsResourceLoadEvent.ERROR:
			mStickerBookData = null;
			UtDebug.LogError("Sticker Book Data missing!!!");
			RsResourceManager.Load(mStickerBookDataPath,XmlLoadEventHandler);
			break;
		}		
	}
}

[XmlRoot(ElementName="StickerThemeData", Namespace="")]
[Serializable]
public class StickerThemeData
{
	[XmlElement(ElementName="ThemeName")] 				public string themeName;
	[XmlElement(ElementName="ThemeID")] 				public int themeID;
	/// <summary>
	/// AssetName may repeat inside one theme. For example, three AssetName elements give an
	/// assetName array of length 3.
	/// </summary>
	[XmlElement(ElementName="AssetName")] 				public string[] assetName;
	[XmlElement(ElementName="PageNum")] 				public int pageNum;
	[XmlElement(ElementName="ToggleButtonName")] 		public string toggleButtonName;
	[XmlElement(ElementName="ButtonIconName")]			public string buttonIconName;
	[XmlElement(ElementName="BackgroundName")]			public string backgroundName;
	[XmlElement(ElementName="StickerData")] 			public StickerData[] stickerDataList;
}

public class StickerBookDataExt
{

}
