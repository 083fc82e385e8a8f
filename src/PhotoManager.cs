using UnityEngine;
using System.IO;

public class PhotoManager : MonoBehaviour
{
    public int _ThumbnailWidth    = 128;
    public int _ThumbnailHeight    = 128;

    public static string mTempFilePath  = string.Empty;
    public static string mFullImageName = "CameraTexFullScreen";
    public static string mThumbnailName = "CameraTexThumbnail";
    
    public static event System.Action<string, Texture2D> cameraTextureLoaded;
    public static event System.Action                     cameraCancelled;
    
    ///
    /// Get Thumbnail Name
    ///
    public static string pThumbnailName
    {
        get
        {
            // Without a user ID the bare name is used, so all such photos share one set of slots.
            string name = mThumbnailName;

            if (UserInfo.pInstance != null)
            {
                if(UserInfo.pInstance.UserID != null)
                    name = UserInfo.pInstance.UserID + "-" + mThumbnailName;            
            }

            return name;
        }
    }


    ///
    /// Get Full Image Name
    ///
    public static string pFullImageName
    {
        get
        {
            string name = mFullImageName;
            
            if (UserInfo.pInstance != null)
            {
                if (UserInfo.pInstance.UserID != null)
                    name = UserInfo.pInstance.UserID + "-" + mFullImageName;
            }

            return name;
        }
    }

    
    ///
    /// OnEnable - Register Events
    ///
    void OnEnable()
    {
        // The plugin events are static, so removing handlers in OnDisable stops calls into a
        // disabled or destroyed instance.
        EtceteraAndroidManager.photoChooserSucceededEvent += OnImageSelect;
        EtceteraAndroidManager.photoChooserCancelledEvent += OnImageSelectCancelled;
    }
    
    ///
    /// OnDisable Logic : Unregisted Events
    ///
    void OnDisable()
    {
        EtceteraAndroidManager.photoChooserSucceededEvent -= OnImageSelect;
        EtceteraAndroidManager.photoChooserCancelledEvent -= OnImageSelectCancelled;
    }

    ///
    /// OpenCameraView : Open Native Androidcameraview
    ///    
    public static bool OpenCameraView()
    {
        // Slots are checked first so the camera is not opened when all are used; true means the
        // prompt was shown.
        string fullName = pFullImageName;
        string thumbName = pThumbnailName;

        if(GetSaveFileName(ref fullName, ref thumbName)){
             return false;
        }
        EtceteraAndroid.promptToTakePhoto(Screen.width, Screen.height, "temp.jpg");
        return true;
    }

    ///
    /// This function is called when the user has clicked to select an Image from either the camera or photo roll from the unified image picker
    ///
    private void OnImageSelect(string imageFilePath)
    {
        Debug.Log("OnImageSelect ios");
        // Kept for SaveImages, which moves this file into the chosen slot.
        mTempFilePath = imageFilePath;
        StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(imageFilePath, OnTextureLoaded, OnTextureLoadFailed));
    }

    ///
    /// This function is called when the user has clicked to select an Image from either the camera or photo roll from the unified image picker
    ///
    void OnImageSelect( string imageFilePath, Texture2D camTexture )
    {
        Debug.Log ("OnImageSelect");
        mTempFilePath = imageFilePath;
        StartCoroutine(KAEtceteraWrapper.textureFromFileAtPath(imageFilePath, OnTextureLoaded, OnTextureLoadFailed));
    }

    ///
    /// This function is called when the user has cancelled the unified image picker interface
    ///
    void OnImageSelectCancelled()
    {
        if (cameraCancelled != null)
            cameraCancelled();
    }

    ///
    /// This function is used to obtain the correct imag filename to be saved for a profile
    ///
    public static bool GetSaveFileName(ref string fileName, ref string thumbnailName)
    {
        // Returns false and rewrites both ref names to full paths at the first free index. Returns
        // true, leaving them unchanged, when every slot 0..count-1 already exists, which includes
        // a count of zero.
        int count = GameSettings.pInstance._NumImagesInFreeVersion;
        for (int i = 0; i < count; i++)
        {
            // Example: count 3, name "42-CameraTexFullScreen", slot 0 taken, gives
            // persistentDataPath/42-CameraTexFullScreen1.png. Only the full image picks the index;
            // the thumbnail takes the same number.
            string saveName = Application.persistentDataPath + "/" + fileName + i + ".png";
            if (!File.Exists(saveName))
            {
                fileName = saveName;
                thumbnailName = Application.persistentDataPath + "/" + thumbnailName + i + ".png";
                Debug.LogError("fileName = " + fileName);
                Debug.LogError("thumbnailName = " + thumbnailName);
                return false;
            }
        }
        return true;
    }

    ///
    /// This function is called when the camera texture is finished loading from file
    ///
    void OnTextureLoaded(Texture2D texture)
    {
        string       fullName = pFullImageName;
        string       thumbName = pThumbnailName;
        Debug.Log ("OnTextureLoaded");
        
        // Checked again because slots can fill between opening the camera and loading the texture;
        // when full, neither event fires.
        if(GetSaveFileName(ref fullName, ref thumbName))
        {
            UtDebug.Log ("Save aborted! Camera images count at maximum.");
            return;
        }

        SaveImages(texture, fullName, thumbName);

        if (cameraTextureLoaded != null)
        {
            UtDebug.Log("Camera texture loaded callback done");
            cameraTextureLoaded(fullName, texture);
        }
        else
        {
            UtDebug.Log("Camera texture loaded callback empty");
        }
    }

    ///
    /// This function is called when the camera texture fails to load fromt he passed in file path
    ///
    void OnTextureLoadFailed(string error)
    {
        Debug.Log ("Camera texture load failed!");
        
        if (cameraCancelled != null)
            cameraCancelled();
    }

    ///
    /// This function is used to save full image and thumbnail images (low scaled image)
    ///
    void SaveImages(Texture2D texture, string fullImageName, string thumbnailImageName)
    {
        // File.Move throws if the target exists; this name came from GetSaveFileName, which picked
        // a missing file.
        File.Move(mTempFilePath, fullImageName);
        mTempFilePath = string.Empty;

        Texture2D thumb = ScaleTexture(texture, _ThumbnailWidth, _ThumbnailHeight);
        byte[] pngData = thumb.EncodeToPNG();

        File.WriteAllBytes(thumbnailImageName, pngData);

        // Textures made at runtime are not freed by garbage collection, so the scaled copy is
        // destroyed once encoded.
        Object.DestroyImmediate(thumb);
        thumb = null;
    }


    ///
    /// This function is used to Scale the texture passed into a specific target width and height
    ///
    Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);
        Color[] rpixels = result.GetPixels(0);

        // Reduces to 1/targetWidth, one UV step per output pixel.
        float incX       = 1.0f / source.width * ((float)source.width / targetWidth);
        float incY       = 1.0f / source.height * ((float)source.height / targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Row-major index: with width 128, px 130 samples u=2/128, v=1/128.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px%targetWidth), incY * Mathf.Floor(px/targetWidth));
        } 
            
        result.SetPixels(rpixels, 0);        
        // Apply uploads the pixels and rebuilds the mip chain, since only level 0 was written.
        result.Apply();
        return result;
    }
}
