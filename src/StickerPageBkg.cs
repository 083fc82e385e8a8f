/*
 * Holds the default page texture that StickerPage uses without custom picture.
 */
using UnityEngine;

public class StickerPageBkg : MonoBehaviour
{
    public GameObject _StickerPageBkgObj;

    public Texture2D _StickerPageBkgTex;

}
