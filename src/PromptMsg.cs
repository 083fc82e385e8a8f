using System.Xml.Serialization;

/// <summary>
/// A monetization prompt of RS_DATA/MonetizationData.xml: its kind, the URL it opens (action),
/// how often it shows (once every Frequency visits) and its text.
/// </summary>
public class PromptMsg
{
	[XmlAttribute("actionType")]	public PromptMessageAction actionType;
	[XmlAttribute("action")]		public string action;
	[XmlAttribute("Frequency")]		public int Frequency = 1;
	[XmlText]						public string message;
}
