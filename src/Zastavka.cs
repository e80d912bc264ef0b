/*
 * Runs the startup splash: it picks a splash texture for the screen shape, plays a full-screen
 * movie, shows the splash and, on Android, downloads a fixed set of pictures into persistent
 * storage while OnGUI draws a message and two progress bars. It then loads the Earth scene
 * additively, fades the splash out and destroys its own UI root. Awake hides every UITexture under
 * the parent, and ToPlay shows them for the splash and hides them again at the end.
 * AlchemyPlayer.IsFreez is raised during the fade so camera input holds off.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Zastavka : MonoBehaviour
{	
    public bool isPlaying
    {
        get;
        private set;
    }

#region Assets
    [SerializeField]
	private string Video;
	[SerializeField] 
	private string Picture480x320;
	[SerializeField]
	private string Picture960x640;
    [SerializeField] 
	private string Picture1136x640;
    [SerializeField] 
    private string Picture1024x768;
    [SerializeField] 
    private string Picture2048x1536;

    public GUIStyle guiStyleLabel;
    public GUIStyle guiStyleProgress;
    public GUIStyle guiStyleThumb;
    #endregion

    #region OnGUI
    /// <summary>
    /// True only while the Android download loop runs; OnGUI draws nothing otherwise.
    /// </summary>
    bool isLoadingResources = false;
    /// <summary>
    /// Index of the picture being processed, shown against the 14 names.
    /// </summary>
    float absoluteProgress = 0;
    /// <summary>
    /// Download progress of the current picture, from 0 to 1.
    /// </summary>
    float loacalProgress = 0;
    /// <summary>
    /// Local base file names; entry i pairs with entry i of both URL arrays, and each of the three
    /// arrays has 14 entries.
    /// </summary>
    readonly string[] picturesName = {"s1","s2","s3","s4","s5","s6","Interface"
                                         ,"Nature","WildLife","Profession"
                                         ,"City","FoodAndDrinks","Tech","Sillicon"};
    readonly string[] smallPicturesURL = {"https://farm6.staticflickr.com/5494/14395048953_7d0a843274_o_d.png"
                                             ,"https://farm4.staticflickr.com/3888/14373419792_a141418b40_o_d.png"
                                             ,"https://farm4.staticflickr.com/3891/14188300090_033a201b8e_o_d.png"
                                             ,"https://farm4.staticflickr.com/3852/14188423097_dd255e250d_o_d.png"
                                             ,"https://farm3.staticflickr.com/2924/14374857975_b88c186320_o_d.png"
                                             ,"https://farm4.staticflickr.com/3878/14188415607_c5762b0cb3_o_d.png"
                                             ,"https://farm4.staticflickr.com/3872/14535003395_fa35025853_o_d.png"
                                             ,"https://farm3.staticflickr.com/2905/14288016797_fc5d419dac_o_d.png"
                                             ,"https://farm4.staticflickr.com/3850/14188299388_e4fb3001ed_o_d.png"
                                             ,"https://farm3.staticflickr.com/2921/14374894945_a57b949bac_o_d.png"
                                             ,"https://farm6.staticflickr.com/5484/14374931815_33602633c4_o_d.png"
                                             ,"https://farm3.staticflickr.com/2939/14351841336_329994a5e8_o_d.png"
                                             ,"https://farm4.staticflickr.com/3881/14351756996_81867092c9_o_d.png"
                                             ,"https://farm4.staticflickr.com/3919/14374850625_b1458f4d9c_o_d.png"};
    readonly string[] bigPicturesURL = {"https://farm6.staticflickr.com/5494/14395048953_7d0a843274_o_d.png"
                                             ,"https://farm4.staticflickr.com/3888/14373419792_a141418b40_o_d.png"
                                             ,"https://farm4.staticflickr.com/3891/14188300090_033a201b8e_o_d.png"
                                             ,"https://farm4.staticflickr.com/3852/14188423097_dd255e250d_o_d.png"
                                             ,"https://farm3.staticflickr.com/2924/14374857975_b88c186320_o_d.png"
                                             ,"https://farm4.staticflickr.com/3878/14188415607_c5762b0cb3_o_d.png"
                                             ,"https://farm3.staticflickr.com/2939/14534021112_a300705f7e_o_d.png"
                                             ,"https://farm6.staticflickr.com/5073/14471096741_254f6cafbf_o_d.png"
                                             ,"https://farm6.staticflickr.com/5548/14188476797_51172e592a_o_d.png"
                                             ,"https://farm4.staticflickr.com/3850/14371559211_9ef0826cf4_o_d.png"
                                             ,"https://farm6.staticflickr.com/5237/14351845926_898a926c7c_o_d.png"
                                             ,"https://farm4.staticflickr.com/3914/14188286819_1d18a27655_o_d.png"
                                             ,"https://farm6.staticflickr.com/5155/14188201939_4abf332b51_o_d.png"
                                             ,"https://farm6.staticflickr.com/5237/14188228758_3cc3941632_o_d.png"};
    string message = string.Empty;
    #endregion

    #region ProcessingMonoBehaviors

    void Awake()
    {
        if (isPlaying)
            return;

        // Passing true includes inactive children, so every texture under the parent stays hidden
        // until ToPlay enables them.
        UITexture[]textures=transform.parent.GetComponentsInChildren<UITexture>(true);
        foreach (var t in textures)
        {
            t.enabled = false;
        }
    }

	public void Start ()
    {
        UITexture projector = GetComponent<UITexture>();
        string Picture=null;
        // Height over width below 0.75 means wider than 4:3: 640/1136 ≈ 0.56 picks the 1136x640
        // picture, while 768/1024 = 0.75 picks 1024x768.
        if ((float)Screen.height / Screen.width < 0.75f)
        {
            Picture = Picture1136x640;
        }
        else
        {
            Picture = Picture1024x768;
        }
        // Resources.Load returns null when no asset has that path; ToPlay then skips the movie,
        // downloads and fade and goes straight to cleanup.
        Texture splash=Resources.Load("Splash/"+Picture) as Texture;
        StartCoroutine(ToPlay(projector, splash));
    }

    private void OnGUI()
    {
        if (isLoadingResources)
        {
            GUI.Label(new Rect(16,Screen.height-128, Screen.width, 64), message, guiStyleLabel);
            // Each bar keeps the slider value at 0 and uses the progress as the thumb size, so the
            // thumb grows from the left; the return value is ignored, making the bars
            // display-only.
            GUI.Slider(new Rect(16, Screen.height - 96, Screen.width/2, 32), 0, absoluteProgress, 0, picturesName.Length, guiStyleProgress, guiStyleThumb, true, 0);
            GUI.Slider(new Rect(16, Screen.height - 48, Screen.width/2, 32), 0, loacalProgress, 0, 1, guiStyleProgress, guiStyleThumb, true, 1);
        }
    }

    #endregion

    #region cortroutines

    IEnumerator ToPlay(UITexture projector,Texture splash)
    {
        // play splash
        UITexture[] textures = transform.parent.GetComponentsInChildren<UITexture>(true);
        foreach (var t in textures)
        {
            t.enabled = true;
        }

        // Waits for the end of the frame so the enabled textures are drawn before the movie
        // starts.
        yield return new WaitForEndOfFrame();
        if (projector != null && splash != null)
        {
            Handheld.PlayFullScreenMovie("zastavka.mp4", Color.black, FullScreenMovieControlMode.Hidden);

			// set splash
            if ((float)Screen.height / Screen.width < 0.75f)
            {

                // On wide screens the splash is sized 2730x1536, about 16:9.
                projector.width = 2730;
                projector.height = 1536;
            }
            
			projector.mainTexture=splash;
            #region upload_level_for_Android
            if (Application.platform == RuntimePlatform.Android)
            {
                int picturesCount = picturesName.Length;

                isLoadingResources = true;
                message = "Loading resources";
                for (int i = 0; i < picturesCount; i++)
                {                    
                    absoluteProgress = i;
                    string path = Application.persistentDataPath +"/"+ picturesName[i];
                    // Older copies are removed first: with version 3 and name s1, it deletes
                    // s1.png, s10.png, s11.png and s12.png, then keeps or downloads s13.png.
                    if (File.Exists(path+".png"))
                    {
                        File.Delete(path + ".png");
                    }
                    for (int v = 0; v < AlchemyPlayer.version; v++)
                        if (File.Exists(path + v + ".png"))
                        {
                            File.Delete(path + v + ".png");
                        }
                    path += AlchemyPlayer.version+".png";
                    // A file already saved for the current version is not downloaded again.
                    if (!File.Exists(path))
                    {
                        // Screens taller than 768 pixels get the large picture.
                        string url = Screen.height > 768 ? bigPicturesURL[i] : smallPicturesURL[i];
                        WWW www=new WWW(url);
                        // Polls once per frame so the second bar follows the download.
                        while (!www.isDone)
                        {
                            loacalProgress = www.progress;
                            yield return null;
                        }
                        bool isEnd = false;
                        if (www != null && string.IsNullOrEmpty(www.error))
                        {
                            File.WriteAllBytes(path, www.bytes);
                            isEnd = true;
                        }
                        else
                        {
                            isEnd = false;
                        }

                        // A failed download shows the error text for 3.6 seconds and then asks the
                        // application to quit.
                        if (!isEnd)
                        {
                            message = "Error loading resources. Please connect to the Internet.";
                            yield return new WaitForSeconds(3.6f);

                            Application.Quit();
                            break;
                        }
                    }
                }
            }
            #endregion
            isLoadingResources = false;

            // The scene loads alongside this one, so the splash stays over it during the wait and
            // the fade.
            Application.LoadLevelAdditive("Earth");
            yield return new WaitForSeconds(3.6f);

            // Raised for the fade and lowered after it; SpaceCameraControl ignores presses while
            // it is non-zero.
            AlchemyPlayer.Instance.IsFreez++;
            float t = 0;
            float time =  1.6f;
            // The 1.6-second fade ends early when the mouse button or touch is released.
            while (t < time && !Input.GetMouseButtonUp(0))
            {
                t += Time.deltaTime;
                projector.alpha = Mathf.Lerp(1, 0, t / time);
                yield return null;
            }
            AlchemyPlayer.Instance.IsFreez--;
        }

        isPlaying = false;

        yield return new WaitForEndOfFrame();

        foreach (var t in textures)
        {
            t.enabled = false;
        }

        // Destroying the NGUI root removes the splash UI and this component with it, so this has
        // to be the last step.
        Destroy(NGUITools.GetRoot(gameObject));
    }
    #endregion
}
