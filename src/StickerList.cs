/*
 * Keeps the player's sticker book in static memory and saves it as XML in PairData. Init starts an
 * asynchronous PairData load whose callback, PairDataLoaded, rebuilds the saved XML from chunks
 * and deserializes it. The callback copies the pages into editable lists and the bundles into a
 * shared bundle list, rebuilds full sticker names, adds missing default-theme stickers to the
 * inventory, then sets pIsReady. AddSticker, RemoveSticker and the getters work on those lists.
 * Save copies them back into the arrays, serializes them and stores the text in fixed-size chunks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Stickerlist holds the information about the sticker placed and the page
/// </summary>
[Serializable()]
[XmlRoot("StkrLst", Namespace = "")]
public class StickerList
{
    /// <summary>
    /// Serialized form of the pages; the working copy lives in mStickerPages, so this array only
    /// reflects edits after Save rebuilds it.
    /// </summary>
    [XmlElement("StkrPgInf")]
    public StickerPageInfo[] stickerPageInfo;
    /// <summary>
    /// Serialized bundle table; each saved sticker points to a bundle by BundleIndex, so the XML
    /// holds only the sticker's short name.
    /// </summary>
    [XmlElement("StkrBdls")]
    public StickerBundle[] stickerBundles;

    /// <summary>
    /// XmlSerializer needs a parameterless constructor to create the instance during Deserialize.
    /// </summary>
    public StickerList()
    {
    }

    /// <summary>
    /// Default PairData ID and chunk size; Init replaces both with GameSettings values before any
    /// load or save.
    /// </summary>
    private static int mPairDataID = 54322;
    /// <summary>
    /// Stored keys are this name plus "Count" for the number of chunks, and this name plus 0, 1, 2
    /// and so on for each chunk.
    /// </summary>
    private static string mXMLKeyName = "STICKERLIST";

    /// <summary>
    /// Set by PairDataLoaded; while it is null, Save returns without storing anything.
    /// </summary>
    private static PairData mPairData = null;
    private static int mMaxCharsPerPair = 2000;

    /// <summary>
    /// XmlSerializer skips static fields, so only the two public arrays reach the saved XML.
    /// </summary>
    private static StickerList mStickerList = null;
    /// <summary>
    /// False from Init until PairDataLoaded has finished; the working lists are only complete once
    /// this is true.
    /// </summary>
    private static bool mIsReady = false;

    public static StickerList pStickerList
    {
        get { return mStickerList; }
    }

    public static bool pIsReady
    {
        get { return mIsReady; }
    }

    /// <summary>
    /// Initializes. This function should be called only at the start of the game.
    /// </summary>
    public static void Init()
    {
        mIsReady = false;
        mPairDataID = GameSettings.pInstance._PairDataStickerBook;
        mMaxCharsPerPair = GameSettings.pInstance._MaxCharsInPairData;
        // The load finishes through the PairDataLoaded callback, and no user data is passed.
        PairData.Load(mPairDataID, PairDataLoaded, null);
    }
 
    /// <summary>
    /// Clears the lists before refilling them, so a second call replaces the working state instead
    /// of appending to it. Reads StickerBookData.pStickerBookData, which must already exist.
    /// </summary>
    public static void PairDataLoaded(PairData pData, object inUserData)
    {
        mPairData = pData;

        // Both checks only log; a null PairData then starts an empty book, as when no list was
        // ever saved, and Save stores nothing.
        if (mPairData == null)
        {
            UtDebug.LogError("PairData is null");
        }

        if (mPairData == null)
        {
            UtDebug.LogError("PairData is not ready");
        }

        // Chunks are joined in key order 0 to Count-1 to restore the text that Save split; a
        // missing chunk adds an empty string.
        if (mPairData != null && mPairData.KeyExists(mXMLKeyName + "Count"))
        {
            int count = mPairData.GetIntValue(mXMLKeyName + "Count", -1);
            string data = string.Empty;
            for (int i = 0; i < count; i++)
            {
                data += mPairData.GetStringValue(mXMLKeyName + i, string.Empty);
            }
            UtDebug.Log("Loaded StickerList:" + data);
            using (TextReader textReader = new StringReader(data))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(StickerList));
                mStickerList = deserializer.Deserialize(textReader) as StickerList;
            }

        }
        else
        {
            UtDebug.LogWarning("StickerList not found");
            // When nothing has been saved, the book starts with no pages and no bundles.
            mStickerList = new StickerList();
            mStickerList.stickerBundles = null;
        }

        // Bundles are added by reference, so edits through GetBundleList also change the objects
        // in mStickerList.stickerBundles until Save replaces that array.
        mStickerBundles.Clear();
        if (mStickerList.stickerBundles != null)
        {
            foreach (StickerBundle sb in mStickerList.stickerBundles)
            {
                mStickerBundles.Add(sb);
            }
        }
        mStickerPages.Clear();
        if (mStickerList.stickerPageInfo != null)
        {
            foreach (StickerPageInfo inSPInfo in mStickerList.stickerPageInfo)
            {
                // Pages and stickers are copied field by field into new objects, so the working
                // lists share no sticker instances with the deserialized arrays.
                StickerPageInfoEdit spEdit = new StickerPageInfoEdit();
                mStickerPages.Add(spEdit);
                spEdit.PageNum = inSPInfo.PageNum;
                if (inSPInfo.Stickers != null)
                {
                    foreach (StickerInfo inSInfo in inSPInfo.Stickers)
                    {
                        StickerInfo sInfo = new StickerInfo();
                        spEdit.Stickers.Add(sInfo);
                        sInfo.IsNew = inSInfo.IsNew;
                        sInfo.Position = inSInfo.Position;
                        sInfo.StickerName = inSInfo.StickerName;
                        sInfo.StickerSName = inSInfo.StickerSName;
                        sInfo.BundleIndex = inSInfo.BundleIndex;
                    }
                }
            }
        }

        if (mStickerList != null)
        {
            foreach (StickerPageInfoEdit sp in mStickerPages)
            {
                foreach (StickerInfo s in sp.Stickers)
                {
                    // The XML keeps only the short name and the bundle index. The full name is
                    // rebuilt as BundleName/StickerSName, so bundle A/B with short name C gives
                    // A/B/C. A sticker whose index matches no bundle keeps its deserialized
                    // StickerName.
                    StickerBundle b = GetStickerBundle(s.BundleIndex);
                    if (b == null)
                    {
                        UtDebug.LogError(" Bundle not found for Sticker:" + s.StickerSName);
                        continue;
                    }
                    s.StickerName = b.BundleName + "/" + s.StickerSName;
                }
            }
        }

        //New Sticker Addition
        List<string> ownedStickers = GetStickers();
        StickerThemeData DefaultThemeData = null;
        if (StickerBookData.pStickerBookData.stickerThemeDataList != null)
        {
            foreach (StickerThemeData inStickerThemeData in StickerBookData.pStickerBookData.stickerThemeDataList)
            {
                // Only the first theme named DEFAULT is used.
                if (inStickerThemeData.themeName == "DEFAULT")
                {
                    DefaultThemeData = inStickerThemeData;
                    break;
                }
            }
        }

        bool found = false;
        if ((DefaultThemeData != null) && (DefaultThemeData.stickerDataList != null) && DefaultThemeData.stickerDataList.Length > 0 && (ownedStickers != null))
        {
            foreach (StickerData checkSticker in DefaultThemeData.stickerDataList)
            {
                foreach (string sticker in ownedStickers)
                {
                    // Each default entry's BundleName is compared with the owned full sticker
                    // names. An entry that matches none is added to INVENTORY as not new.
                    if (sticker == checkSticker.BundleName)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                    AddSticker(StickerPageName.INVENTORY, checkSticker.BundleName, false);
                found = false;
            }
        }
        // Set last, so pIsReady turns true only after loading, name rebuilding and the default
        // additions have all run.
        mIsReady = true;
    }

    /// <summary>
    /// A new sticker goes to the front of its page and an old one to the end; the page is created
    /// if it is missing. The name needs at least one slash. Its first two parts (A/B from A/B/C)
    /// are registered as a bundle.
    /// </summary>
    public static void AddSticker(StickerPageName stickerPageName, string CompleteStickerName, bool IsNew)
    {
        StickerPageInfoEdit sPageInfo = GetStickerPage(stickerPageName);
        if (sPageInfo == null)
        {
            sPageInfo = new StickerPageInfoEdit();
            sPageInfo.PageNum = stickerPageName;
            mStickerPages.Add(sPageInfo);
        }
        StickerInfo sInfo = new StickerInfo();
        if (IsNew)
        {
            sPageInfo.Stickers.Insert(0, sInfo);
        }
        else
        {
            sPageInfo.Stickers.Add(sInfo);
        }
        sInfo.StickerName = CompleteStickerName;
        sInfo.IsNew = IsNew ? 1 : 0;
        sInfo.Position = Vector3.zero;
        string[] nameParts = CompleteStickerName.Split(new char[] { '/' });
        AddToBundleList(nameParts[0] + "/" + nameParts[1]);
    }

    /// <summary>
    /// Works like the other overload, but appends the sticker at the given position and marks it as
    /// not new.
    /// </summary>
    public static void AddSticker(StickerPageName stickerPageName, string CompleteStickerName, Vector3 position)
    {
        StickerPageInfoEdit sPageInfo = GetStickerPage(stickerPageName);
        if (sPageInfo == null)
        {
            sPageInfo = new StickerPageInfoEdit();
            sPageInfo.PageNum = stickerPageName;
            mStickerPages.Add(sPageInfo);
        }
        StickerInfo sInfo = new StickerInfo();
        sPageInfo.Stickers.Add(sInfo);
        sInfo.StickerName = CompleteStickerName;
        sInfo.IsNew = 0;
        sInfo.Position = position;
        string[] nameParts = CompleteStickerName.Split(new char[] { '/' });
        AddToBundleList(nameParts[0] + "/" + nameParts[1]);
    }

    /// <summary>
    /// Removes only the first sticker with a matching full name, and its bundle stays listed. A
    /// missing page or name changes nothing.
    /// </summary>
    public static void RemoveSticker(StickerPageName stickerPageName, string stickerName)
    {
        StickerPageInfoEdit sPage = GetStickerPage(stickerPageName);
        if (sPage == null)
            return;
        for (int i = 0; i < sPage.Stickers.Count; i++)
        {
            if (sPage.Stickers[i].StickerName == stickerName)
            {
                sPage.Stickers.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the page's live list rather than a copy, so caller changes alter the book. Returns
    /// null when the page has no entry.
    /// </summary>
    public static List<StickerInfo> GetStickers(StickerPageName stickerPageName)
    {
        StickerPageInfoEdit sPage = GetStickerPage(stickerPageName);
        if (sPage == null)
            return null;
        return sPage.Stickers;
    }

    /// <summary>
    /// Collects the full sticker names of every page in list order, duplicates included.
    /// </summary>
    public static List<string> GetStickers()
    {
        List<string> stickerList = new List<string>();
        for (int i = 0; i < mStickerPages.Count; i++)
        {
            for (int j = 0; j < mStickerPages[i].Stickers.Count; j++)
            {
                stickerList.Add(mStickerPages[i].Stickers[j].StickerName);
            }
        }
        return stickerList;
    }

    /// <summary>
    /// Returns the shared working list itself, not a copy.
    /// </summary>
    public static List<StickerBundle> GetBundleList()
    {
        return mStickerBundles;
    }

    /// <summary>
    /// Converts the working lists back into arrays on mStickerList, serializes them to XML, and
    /// stores the XML in chunks. Nothing is stored until PairDataLoaded has been given a PairData.
    /// </summary>
    public static void Save()
    {
        if (mPairData == null)
            return;
        foreach (StickerPageInfoEdit sp in mStickerPages)
        {
            foreach (StickerInfo s in sp.Stickers)
            {
                // Matches the bundle whose name, then a slash, begins the sticker name.
                StickerBundle b = GetStickerBundle(s.StickerName);
                if (b == null)
                {
                    UtDebug.LogError(" Bundle not found for Sticker:" + s.StickerName);
                    continue;
                }
                // Takes the index and short name from the full name: for A/B/C in bundle A/B the
                // short name is C, the third slash-separated part. A sticker with no matching
                // bundle keeps its earlier BundleIndex and StickerSName.
                s.BundleIndex = b.BundleIndex;
                s.StickerSName = s.StickerName.Split(new char[] {'/'})[2];
            }
        }

        // The working lists are copied into fresh arrays, so the serialized object includes every
        // add and remove since the load.
        mStickerList.stickerBundles = new StickerBundle[mStickerBundles.Count];
        for (int i = 0; i < mStickerBundles.Count; i++)
        {
            mStickerList.stickerBundles[i] = mStickerBundles[i];
        }

        mStickerList.stickerPageInfo = null;
        mStickerList.stickerPageInfo = new StickerPageInfo[mStickerPages.Count];
        for (int j = 0; j < mStickerPages.Count; j++)
        {
            StickerPageInfoEdit inSPI = mStickerPages[j];

            mStickerList.stickerPageInfo[j] = new StickerPageInfo();
            StickerPageInfo spinfo = mStickerList.stickerPageInfo[j];

            spinfo.PageNum = inSPI.PageNum;
            spinfo.Stickers = new StickerInfo[inSPI.Stickers.Count];
            for (int i = 0; i < inSPI.Stickers.Count; i++)
            {
                spinfo.Stickers[i] = new StickerInfo();
                spinfo.Stickers[i].IsNew = inSPI.Stickers[i].IsNew;
                spinfo.Stickers[i].Position = inSPI.Stickers[i].Position;
                spinfo.Stickers[i].StickerName = inSPI.Stickers[i].StickerName;
                spinfo.Stickers[i].StickerSName = inSPI.Stickers[i].StickerSName;
                spinfo.Stickers[i].BundleIndex = inSPI.Stickers[i].BundleIndex;
            }
        }

        string xml = string.Empty;
        xml = UtUtilities.SerializeToString(mStickerList);
        // The chunk count rounds up. 4500 characters at 2000 per chunk gives 3 chunks of 2000,
        // 2000 and 500; an empty string gives 0 chunks.
        int splitCount = (int)Mathf.Ceil((float)xml.Length / (float)mMaxCharsPerPair);
        UtDebug.Log("Saving StickerList :" + xml.Length + "SplitCount:" + splitCount + " XML:" + xml);
        // Chunks left over from an earlier, longer save stay stored, but loading reads only Count
        // of them.
        mPairData.SetValue(mXMLKeyName + "Count", splitCount.ToString());
        for (int i = 0; i < splitCount; i++)
        {
            // The last chunk takes the remainder; every other chunk takes exactly mMaxCharsPerPair
            // characters.
            string chunk = ((i == splitCount - 1) ? xml.Substring(i * mMaxCharsPerPair, xml.Length - i * mMaxCharsPerPair) : xml.Substring(i * mMaxCharsPerPair, mMaxCharsPerPair));
            UtDebug.Log("Split:" + i + " |" + chunk);
            mPairData.SetValue(mXMLKeyName + i, chunk);
        }
        // Writes the values set above by saving the whole PairData under the same ID.
        PairData.Save(mPairDataID);
    }

    /// <summary>
    /// List-based, editable mirror of StickerPageInfo, so stickers can be inserted and removed;
    /// Save turns it back into arrays.
    /// </summary>
    private class StickerPageInfoEdit
    {
        public StickerPageName PageNum;
        public List<StickerInfo> Stickers = new List<StickerInfo>();
    }

    /// <summary>
    /// Working state shared by every static method; PairDataLoaded fills it and Save writes it out.
    /// </summary>
    static List<StickerPageInfoEdit> mStickerPages = new List<StickerPageInfoEdit>();
    static List<StickerBundle> mStickerBundles = new List<StickerBundle>();

    /// <summary>
    /// Adds the bundle only if its name is not already listed. The new index is one past the
    /// highest existing index: indices 0 and 3 give 4, and an empty list gives 0.
    /// </summary>
    private static void AddToBundleList(string BundleName)
    {
        bool found = false;
        int index = 0;
        foreach (StickerBundle sb in mStickerBundles)
        {
            if (BundleName == sb.BundleName)
                found = true;
            if (index <= sb.BundleIndex)
                index = sb.BundleIndex + 1;

        }

        if (!found)
        {
            StickerBundle tempbundle = new StickerBundle();
            tempbundle.BundleIndex = index;
            tempbundle.BundleName = BundleName;
            mStickerBundles.Add(tempbundle);
        }
    }

    /// <summary>
    /// Linear search that returns the first page with this number, or null.
    /// </summary>
    private static StickerPageInfoEdit GetStickerPage(StickerPageName name)
    {
        if (mStickerPages != null)
        {
            foreach (StickerPageInfoEdit sp in mStickerPages)
            {
                if (sp.PageNum == name)
                {
                    return sp;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first bundle with this index, or null.
    /// </summary>
    private static StickerBundle GetStickerBundle(int BundleIndex)
    {
        foreach (StickerBundle sb in mStickerBundles)
        {
            if (sb.BundleIndex == BundleIndex)
            {
                return sb;
            }
        }
        return null;
    }

    /// <summary>
    /// Prefix match up to the slash, not equality, because StickerName is the full bundle/sticker
    /// path; a bundle whose name only begins another's does not match.
    /// </summary>
    private static StickerBundle GetStickerBundle(string StickerName)
    {
        foreach (StickerBundle sb in mStickerBundles)
        {
            if (StickerName.StartsWith(sb.BundleName + "/"))
            {
                return sb;
            }
        }
        return null;
    }
}
