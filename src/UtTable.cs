using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One data table: records of text fields, read by field index and record index (format in UtTableXMLReader).
/// </summary>
public class UtTable
{
	List<string> mFields = new List<string>();
	List<string[]> mRecords = new List<string[]>();

	internal void AddRecord(Dictionary<string, string> inValues)
	{
		foreach (string name in inValues.Keys)
			if (!mFields.Contains(name))
				mFields.Add(name);
		string[] rec = new string[mFields.Count];
		for (int i = 0; i < rec.Length; i++)
		{
			string v;
			rec[i] = inValues.TryGetValue(mFields[i], out v) ? v : string.Empty;
		}
		mRecords.Add(rec);
	}

	/// <summary>The field's index, -1 when the table has no such field.</summary>
	public int GetFieldIndex(string inFieldName)
	{
		return mFields.IndexOf(inFieldName);
	}

	public int GetRecordCount()
	{
		return mRecords.Count;
	}

	public T GetValue<T>(int inField, int inRecord)
	{
		string[] rec = mRecords[inRecord];
		string v = (inField < rec.Length) ? rec[inField] : string.Empty;
		if (typeof(T) == typeof(string))
			return (T)(object)v;
		v = v.Trim();
		if (v == string.Empty)
			return default(T);
		if (typeof(T) == typeof(bool))
			return (T)(object)(v == "1" || v.Equals("true", StringComparison.OrdinalIgnoreCase));
		return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
	}
}
