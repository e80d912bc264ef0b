/*
 * When isPlay is set and a clip name is given, Update looks the clip up by name in the scene's
 * AudioList and plays it once on a child AudioSource.
 */
using UnityEngine;

public class TestAudio : MonoBehaviour {

    public bool isPlay = false;
    public string audioClipName = string.Empty;

    private AudioSource audioSource = null;
    private AudioList audioList = null;

	// Use this for initialization
	void Start () {
        audioSource = GetComponentInChildren<AudioSource>();

        audioList = FindObjectOfType(typeof(AudioList)) as AudioList;
	}
	
	// Update is called once per frame
	void Update () {
        if(null == audioSource || null == audioList)
            return;

        if(!string.IsNullOrEmpty(audioClipName) && isPlay){
            audioSource.clip = audioList.GetAudioClip(audioClipName);
            audioSource.Play();
            // Clearing the flag makes each setting of isPlay play the clip once, instead of
            // restarting it every frame.
            isPlay = false;
        }
	}
}
