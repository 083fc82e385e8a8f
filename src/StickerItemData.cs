/*
 * Sticker user data carrying the bundle name used for sticker list bookkeeping.
 */
using UnityEngine;

public class StickerItemData : UiItemUserData {

    public string _BundleName;
}
