/*
 * Serializable record of one sticker-book page: its page number and the stickers on it, stored
 * under short XML element names.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable()]
[XmlRoot("StkrPageInf", Namespace = "")]
public class StickerPageInfo
{
    [XmlElement("PgNm")]
    public StickerPageName PageNum;

    [XmlElement("Stkrs")]
    public StickerInfo[] Stickers;
}
