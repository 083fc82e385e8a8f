using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The game's key/value data sets, by id (54321 game settings, 54322 sticker book).
/// Storage: PlayerPrefs string "PairData&lt;id&gt;" (e.g. "PairData54321") holding
///   &lt;PairData&gt;&lt;Pair Key="GEMCOUNT"&gt;5&lt;/Pair&gt;...&lt;/PairData&gt;
/// (one Pair a key, values as text: numbers in invariant culture, bools as "True"/"False"). SetValue changes the
/// set in memory; Save(id) writes it to PlayerPrefs. Load answers on a later frame with the set, read from
/// PlayerPrefs once and then kept in memory (unsaved changes stay) for as long as the engine world lives.
/// </summary>
public class PairData
{
	static Dictionary<int, PairData> mSets = new Dictionary<int, PairData>();
	static int mWorld = -1;

	Dictionary<string, string> mPairs = new Dictionary<string, string>();

	static string PrefsKey(int inID)
	{
		return "PairData" + inID;
	}

	static PairData Get(int inID)
	{
		if (mWorld != RsResourceManager.pWorld)
		{
			mSets.Clear();
			mWorld = RsResourceManager.pWorld;
		}
		PairData data;
		if (!mSets.TryGetValue(inID, out data))
		{
			data = new PairData();
			string xml = PlayerPrefs.GetString(PrefsKey(inID), string.Empty);
			if (xml != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				doc.PreserveWhitespace = true;
				doc.LoadXml(xml);
				foreach (XmlNode n in doc.DocumentElement.ChildNodes)
					if (n.NodeType == XmlNodeType.Element)
						data.mPairs[n.Attributes["Key"].Value] = n.InnerText;
			}
			mSets[inID] = data;
		}
		return data;
	}

	public static void Load(int inID, PairDataEventHandler inHandler)
	{
		Load(inID, inHandler, null);
	}

	public static void Load(int inID, PairDataEventHandler inHandler, object inUserData)
	{
		RsResourceManager.CallLater(delegate { inHandler(Get(inID), inUserData); });
	}

	public static void Save(int inID)
	{
		PairData data = Get(inID);
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("PairData");
		doc.AppendChild(root);
		foreach (KeyValuePair<string, string> p in data.mPairs)
		{
			XmlElement e = doc.CreateElement("Pair");
			e.SetAttribute("Key", p.Key);
			e.InnerText = p.Value;
			root.AppendChild(e);
		}
		PlayerPrefs.SetString(PrefsKey(inID), root.OuterXml);
		PlayerPrefs.Save();
	}

	public bool KeyExists(string inKey)
	{
		return mPairs.ContainsKey(inKey);
	}

	public void SetValue(string inKey, string inValue)
	{
		mPairs[inKey] = inValue;
	}

	public string GetStringValue(string inKey, string inDefault)
	{
		string v;
		return mPairs.TryGetValue(inKey, out v) ? v : inDefault;
	}

	public int GetIntValue(string inKey, int inDefault)
	{
		int v;
		return int.TryParse(GetStringValue(inKey, string.Empty), out v) ? v : inDefault;
	}

	public bool GetBoolValue(string inKey, bool inDefault)
	{
		bool v;
		return bool.TryParse(GetStringValue(inKey, string.Empty), out v) ? v : inDefault;
	}
}
