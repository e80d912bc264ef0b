/*
 * Uploads a PNG, given as bytes or a file path, to an image host in a form post and reports the
 * resulting image link through a callback. The Instance getter finds or creates the component,
 * StartUpload stores the callback and starts Upload, and Upload hands the reply text to
 * ParseResponse, which pulls out the image hash and builds the link. The callback gets null when
 * the request fails or the reply does not show success.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class UploadImage : MonoBehaviour
{
    private static UploadImage instance = null;
    public static UploadImage Instance
    {
        get
        {
            if (instance == null)
            {
                // Falls back to a new GameObject carrying the component when none is in the scene.
                instance = (UploadImage)FindObjectOfType(typeof(UploadImage));

                if (instance == null)
                {
                    GameObject go = new GameObject("Upload image");
                    instance = go.AddComponent<UploadImage>();
                }
            }
            return instance;
        }
    }

    private const string url = "http://imgur.com/upload";
    private const string urlImage = "http://i.imgur.com/{0}.png";
    /// <summary>
    /// Callback from the latest StartUpload call; Upload reads it when its request finishes.
    /// </summary>
    Action<string> callBack;

    public void StartUpload(byte[] byteImage,Action<string> callBack)
    {
        this.callBack = callBack;
        StartCoroutine(Upload(byteImage));
    }

    public void StartUpload(string pathImage ,Action<string> callBack)
    {
        this.callBack = callBack;
        StartCoroutine(Upload(loadImage(pathImage)));
    }

    IEnumerator Upload(byte[] byteImage)
    {
        // Waits one frame before building the form.
        yield return null;
        WWWForm form = new WWWForm();
        // Sent as form field "Filedata" with the file name screenshot.png.
        form.AddBinaryData("Filedata", byteImage, "screenshot.png");

        WWW www = new WWW(url, form);

        yield return www;

        // if theres an error print it to the log
        if (www.error != null)
        {
            Debug.LogError(www.error);
            callBack(null);
        }
        else
        {
            string image = ParseResponse(www.text);
            Debug.Log(www.text);
            callBack(image);
        }
    }

    private byte[] loadImage(string pathImage)
    {
        FileStream fs = new FileStream(pathImage, FileMode.Open);
        BinaryReader br = new BinaryReader(fs);

        // Reads at most 16 MiB (16,777,216 bytes); a shorter file returns only its own bytes.
        byte[] imgByte = br.ReadBytes(16 * 1024 * 1024);
        fs.Close();
        return imgByte;
    }

    string ParseResponse(string response)
    {
        // Turning braces into commas and quotes into spaces flattens the reply, so "hash":"abc"
        // becomes the item " hash : abc ".
        response = response.Replace('{', ',');
        response = response.Replace('}', ',');
        response = response.Replace('"', ' ');

        string[] split = response.Split(new char[] { ',' });

        bool success = false;
        string image = string.Empty;
        // The loop stops at the success token once the hash is read; a hash after it is still read.
        foreach (var item in split)
        {
            if (item.StartsWith(" hash :"))
            {
                image = item;
            }
            // check for success
            if (item.EndsWith("status :200") || item.EndsWith("upload_error :false"))
            {
                success = true;
                if (image != string.Empty)
                    break;
            }
        }

        if (success)
        {
            // Splitting " hash : abc " on ':' and trimming spaces yields abc, which fills the {0}
            // slot of urlImage.
            image = image.Split(new char[] { ':' })[1];
            image = image.Trim(new char[] { ' ' });

            return string.Format(urlImage, image);
        }
        else return null;
    }
}
