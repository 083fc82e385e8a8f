using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Reads the game's data tables from XML. The format:
///
///   &lt;Tables&gt;
///     &lt;Table Name="tnCredits"&gt;
///       &lt;Record tfString="Producer" tfBold="1" tfUnderLine="0" /&gt;
///       &lt;Record tfString="" /&gt;
///     &lt;/Table&gt;
///   &lt;/Tables&gt;
///
/// - the root holds any number of Table elements, each found by its Name (reader["tnCredits"]);
/// - a Table holds its records in order, one Record element each (record index 0, 1, ...);
/// - a record's fields are its attributes; a table's fields are numbered in the order in which their names first
///   appear in its records (GetFieldIndex); a field that a record lacks is empty.
/// - values are text; GetValue&lt;T&gt; converts them (numbers in invariant culture, bool as true/false or 1/0;
///   an empty value is "" for string and 0/false otherwise).
/// </summary>
public class UtTableXMLReader
{
	Dictionary<string, UtTable> mTables = new Dictionary<string, UtTable>();

	public UtTable this[string inTableName]
	{
		get
		{
			UtTable table;
			if (!mTables.TryGetValue(inTableName, out table))
				UtDebug.LogError("UtTableXMLReader: no table " + inTableName);
			return table;
		}
	}

	public void LoadString(string inXML)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(inXML);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.Name != "Table")
				continue;
			UtTable table = new UtTable();
			foreach (XmlNode rec in node.ChildNodes)
			{
				if (rec.Name != "Record")
					continue;
				Dictionary<string, string> values = new Dictionary<string, string>();
				foreach (XmlAttribute att in rec.Attributes)
					values[att.Name] = att.Value;
				table.AddRecord(values);
			}
			mTables[node.Attributes["Name"].Value] = table;
		}
	}
}
