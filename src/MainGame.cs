using UnityEngine;

/// <summary>
/// Scene changes behind the cloud transition: LoadGame closes the clouds, NewCloudMove calls Load
/// once they cover the screen, and Load opens them again in the new scene.
/// </summary>
public class MainGame : MonoBehaviour {

    private static MainGame instance;
    public static MainGame Instance
    {
        get
        {
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(MainGame)) as MainGame;
                if (null == instance)
                {
                    GameObject temp = new GameObject("MainGame");
                    instance = temp.AddComponent<MainGame>();
                    DontDestroyOnLoad(temp);
                }
            }
            return instance;
        }
    }

    private NewCloudMove cloud = null;
    private GameObject audioList = null;
    private GameObject fbDlg = null;
    private string target = string.Empty;
    private bool closed = false;

    /// <summary>
    /// Called by every Earth load: the first cloud and audio list are kept for good, the copies a
    /// later Earth load brings are dropped.
    /// </summary>
    public void Init(GameObject cloud, GameObject audioList, GameObject fbDlg)
    {
        if (null == this.cloud)
        {
            if (null != cloud)
            {
                this.cloud = cloud.GetComponentInChildren<NewCloudMove>();
                Keep(cloud);
            }
        }
        else if (null != cloud && cloud != this.cloud.gameObject)
        {
            Destroy(cloud);
        }

        if (null == this.audioList)
        {
            if (null != audioList)
            {
                this.audioList = audioList;
                Keep(audioList);
            }
        }
        else if (null != audioList && audioList != this.audioList)
        {
            Destroy(audioList);
        }

        this.fbDlg = fbDlg;
        if (null != this.fbDlg && AlchemyPlayer.Instance.ShowFacebookDialog)
        {
            this.fbDlg.SetActive(true);
        }

        if (null != this.audioList)
        {
            AudioList list = this.audioList.GetComponentInChildren<AudioList>();
            if (null != list)
            {
                list.PlayAudioClipDontDestroy("Back", 0.8f);
            }
        }

        if (closed && null != this.cloud)
        {
            closed = false;
            this.cloud.Resume();
        }
    }

    // Only a root object survives a scene load.
    private void Keep(GameObject obj)
    {
        if (null != obj.transform.parent)
        {
            obj.transform.parent = null;
        }
        DontDestroyOnLoad(obj);
    }

    public void LoadGame(string level)
    {
        target = level;
        AlchemyPlayer.Instance.StopAction = true;
        if (null == cloud)
        {
            // A level scene started directly has no clouds to close.
            Load();
            return;
        }
        closed = true;
        cloud.Play();
    }

    public void LoadEarth()
    {
        LoadGame("Earth");
    }

    public void Load()
    {
        Application.LoadLevel(target);
        AlchemyPlayer.Instance.levelName = target;
        AlchemyPlayer.Instance.StopAction = false;
        if (null != cloud)
        {
            closed = false;
            cloud.Resume();
        }
    }
}
