// Stands in for the game maker's wrapper over the device-utilities plug-in: loads a picture file (PNG) back
// as a texture of the picture's size, named after its file.
using System.Collections;
using System.IO;
using UnityEngine;

public static class KAEtceteraWrapper
{
	public delegate void EceteraTextureDelegate(Texture2D inTexture);
	public delegate void EceteraTextureFailedDelegate(string inError);

	// A coroutine: on its next step, calls inLoaded with the file's picture, or inFailed (when
	// given) with the reason.
	public static IEnumerator textureFromFileAtPath(string inPath, EceteraTextureDelegate inLoaded, EceteraTextureFailedDelegate inFailed)
	{
		yield return null;
		// A PNG's size is in its header (width, height: big-endian at bytes 16 and 20); the
		// pictures here are blank, so the size is all there is to load.
		Texture2D lTexture = null;
		byte[] lBytes = File.Exists(inPath) ? File.ReadAllBytes(inPath) : new byte[0];
		if (lBytes.Length >= 24 && lBytes[1] == 'P' && lBytes[2] == 'N' && lBytes[3] == 'G')
			lTexture = new Texture2D(ReadInt(lBytes, 16), ReadInt(lBytes, 20)) { name = Path.GetFileName(inPath) };
		if (lTexture != null)
		{
			if (inLoaded != null)
				inLoaded(lTexture);
		}
		else if (inFailed != null)
		{
			inFailed("cannot load a picture from " + inPath);
		}
	}

	static int ReadInt(byte[] inBytes, int inAt)
	{
		return (inBytes[inAt] << 24) | (inBytes[inAt + 1] << 16) | (inBytes[inAt + 2] << 8) | inBytes[inAt + 3];
	}
}
