using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The game's money (gems, coins) and their starting amounts, RS_DATA/MoneyDefaults.xml: each
/// Currency names the pair-data key that holds it and its default.
/// </summary>
[XmlRoot("Money")]
public class Money
{
	public class Currency
	{
		[XmlAttribute("Key")]		public string _Key;
		[XmlAttribute("Default")]	public int _Default;
	}

	[XmlElement("Currency")] public Currency[] _Currencies;

	private static string mDataURL = "RS_DATA/MoneyDefaults.xml";

	/// <summary>
	/// Loads the defaults and gives each currency that the player has no value for yet its
	/// default amount.
	/// </summary>
	public static void InitDefault()
	{
		RsResourceManager.Load(mDataURL, DataLoaded);
	}

	private static void DataLoaded(string inURL, RsResourceLoadEvent inEvent, float inProgress, object inFile)
	{
		if (inEvent == RsResourceLoadEvent.COMPLETE)
		{
			Money money;
			using (StringReader reader = new StringReader((string)inFile))
			{
				money = (Money)new XmlSerializer(typeof(Money)).Deserialize(reader);
			}
			bool changed = false;
			foreach (Currency currency in money._Currencies)
			{
				if (!GameSettings.pInstance.pPairData.KeyExists(currency._Key))
				{
					GameSettings.pInstance.pPairData.SetValue(currency._Key, currency._Default.ToString());
					changed = true;
				}
			}
			if (changed)
			{
				GameSettings.pInstance.SavePairData();
			}
		}
		else if (inEvent == RsResourceLoadEvent.ERROR)
		{
			UtDebug.LogError("Money: failed to load " + inURL);
		}
	}
}
