/*
 * Loads the slide settings XML once into a static instance and exposes it with a ready flag. When
 * offline, Init reuses the last XML text cached in PlayerPrefs if there is any. Otherwise it asks
 * RsResourceManager for the XML path, and the callback deserializes the text, caches it and sets
 * the flag. Callers should check pIsReady before reading pSlideDataSettings, because a load
 * through the resource manager finishes later, in the callback.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;

[XmlRoot(ElementName="PSSlideSettings", Namespace="")]
[Serializable]
public class PSSlideSettings
{
	/// <summary>
	/// Because the arrays are marked XmlElement, each repeated element in the XML becomes one array
	/// entry, with no wrapping list element.
	/// </summary>
	[XmlElement(ElementName="CycleMaxRotation")]
	public float _CycleMaxRotation;
	[XmlElement(ElementName="TrackData")]
	public TrackData[] TrackDataList;
	[XmlElement(ElementName="CycleLessonData")]
	public CycleLessonData[] _ArrayOfCycleLessonData;
	[XmlElement(ElementName="CycleMonsterSettings")]
	public CycleMonsterSettings[] _ArrayOfCycleMonsterSettings;
	
	/// <summary>
	/// PlayerPrefs key that holds the raw XML text from the last successful load.
	/// </summary>
	static string mKeyName = "CYCLESETTINGS";
	static string mSlideDataSettingsDataPath = "RS_DATA/PSSlideSettings.xml";
	
	static PSSlideSettings mSlideDataSettings;
	
	public static bool pIsReady = false;
	public static PSSlideSettings pSlideDataSettings
	{
		get{return mSlideDataSettings;}
	}
	public static void Init()
	{
		// The null check turns repeat calls into no-ops once settings exist.
		if(mSlideDataSettings == null && (mSlideDataSettingsDataPath != string.Empty))
		{
			if(!UtUtilities.IsConnectedToWWW())
			{
				if(PlayerPrefs.HasKey(mKeyName))
				{
					// from PlayerPrefs
					UtDebug.Log("Load Slider Settings from PlayerPref");
					string lPSSlideSettingsContent = PlayerPrefs.GetString(mKeyName);
					// An empty cached string falls back to the bundled XML rather than
					// deserializing nothing.
					if(lPSSlideSettingsContent != string.Empty)
					{
						UtDebug.Log("Slider Settings loaded \n"+lPSSlideSettingsContent);
						using(StringReader lReader = new StringReader(lPSSlideSettingsContent))
						{
							XmlSerializer lDeserializer = new XmlSerializer(typeof(PSSlideSettings));
							mSlideDataSettings = lDeserializer.Deserialize(lReader) as PSSlideSettings;
							
							pIsReady = true;
						}
					}
					else
					{
						// from local asset
						UtDebug.Log("Load Slider Settings from local XML");
						RsResourceManager.Load(mSlideDataSettingsDataPath,XmlLoadEventHandler);
					}
				}
				else
				{
					// from local asset
					UtDebug.Log("Load Slider Settings from local XML");
					RsResourceManager.Load(mSlideDataSettingsDataPath,XmlLoadEventHandler);
				}
			}
			else
			{
				// from CDN
				UtDebug.Log("Load Slider Settings from CDN");
				// Online, the cache is skipped and the same path is requested, so a successful
				// load overwrites the cached copy.
				RsResourceManager.Load(mSlideDataSettingsDataPath,XmlLoadEventHandler);
			}
		}
	}
	
	/// <summary>
	/// Callback for RsResourceManager.Load. Only COMPLETE and ERROR are handled; any other event
	/// does nothing.
	/// </summary>
	public static void XmlLoadEventHandler(string inURL, RsResourceLoadEvent inEvent, float inProgress, System.Object inObject)
	{
		switch (inEvent)
		{
		case RsResourceLoadEvent.COMPLETE:
			if(inObject != null)
			{
				UtDebug.Log("Slider Settings loaded \n"+(inObject as string));
				
				using(StringReader lReader = new StringReader(inObject as string))
				{
					XmlSerializer lDeserializer = new XmlSerializer(typeof(PSSlideSettings));
					mSlideDataSettings = lDeserializer.Deserialize(lReader) as PSSlideSettings;
					
					// The text is cached only after Deserialize returns, so XML that fails to
					// parse throws before it reaches PlayerPrefs.
					PlayerPrefs.SetString(mKeyName,inObject as string);
					
					pIsReady = true;
				}
			}
			else
			{
				// A COMPLETE without content requests the same path again.
				RsResourceManager.Load(mSlideDataSettingsDataPath,XmlLoadEventHandler);
			}
			break;
		case RsResourceLoadEvent.ERROR:
			mSlideDataSettings = null;
			UtDebug.LogError("Slider settings missing!!!");
			// Errors also re-request the path, so loading repeats until a COMPLETE with content
			// arrives.
			RsResourceManager.Load(mSlideDataSettingsDataPath,XmlLoadEventHandler);
			break;
		}		
	}
}

public class PSSlideSettingsExt
{
	
}
