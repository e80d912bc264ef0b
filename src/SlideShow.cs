/*
 * Runs a timed slide sequence on a UI texture and two labels. Play sets the player's slideshow
 * flag and starts the play coroutine. For each name in slideName, play shows that slide with the
 * localized text at the same index of slideText. It fades each slide from black to white, holds it
 * up to TimeShow seconds or until a mouse release, then fades back to black. At the end it hides
 * the widgets, frees unused assets, and clears the flag and freeze count it set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlideShow : MonoBehaviour {

	[SerializeField]
	private UITexture texture;

	[SerializeField]
	private UILabel labelText;

	[SerializeField]
	private UILabel labelTTC;

	[SerializeField]
	private UISprite sprite;

	[SerializeField]
	private float TimeShow = 4;

	[SerializeField]
	private float TimeNext = 0.61f;

	[SerializeField]
	private List<string> slideName = new List<string>();

	[SerializeField]
	private List<string> slideText = new List<string>();

	public bool isPlay;

	/// <summary>
	/// IsSlideShow stays true until play finishes, after the last slide has faded out.
	/// </summary>
	public void Play(){
        isPlay = true;
        AlchemyPlayer.Instance.IsSlideShow = true;
		StartCoroutine (play ());
	}

    public void Disabled()
    {
        sprite.gameObject.SetActive(false);
        labelText.gameObject.SetActive(false);
        labelTTC.gameObject.SetActive(false);
        texture.gameObject.SetActive(false);
    }
	IEnumerator play(){
		sprite.gameObject.SetActive (true);
		labelText.gameObject.SetActive (true);
		labelTTC.gameObject.SetActive (true);
		texture.gameObject.SetActive (true);
		// Raised here and lowered only at the end of play, so the freeze covers every slide.
		AlchemyPlayer.Instance.IsFreez++;
		float t=0;
		Color color=Color.black;
		texture.color = color;
		labelText.color = color;
		labelTTC.color = color;
		labelText.bitmapFont = FontManager.instance.GetActualFontAtlases ();
		labelTTC.bitmapFont = FontManager.instance.GetActualFontAtlases ();
		// slideText is read with the same index, so it needs at least as many entries as
		// slideName.
		for(int i=0;i<slideName.Count;i++){
			// On iPhone slides come from Resources; elsewhere from a PNG whose name appends
			// AlchemyPlayer.version, e.g. name intro and version 3 give intro3.png. If that file
			// is missing or fails to decode, the previous slide's texture stays on screen.
			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				texture.mainTexture=Resources.Load(slideName[i], typeof(Texture)) as Texture;
            }else{
                string PATH = Application.persistentDataPath + "/" + slideName[i] +AlchemyPlayer.version.ToString() + ".png";
                if (System.IO.File.Exists(PATH))
                {
                    byte[] textureByte = System.IO.File.ReadAllBytes(PATH);
                    // The 4x4 size is only a starting size, because LoadImage resizes the texture
                    // to the decoded image.
                    Texture2D textureExternal = new Texture2D(4, 4, TextureFormat.ARGB32, false);
                    if (textureExternal.LoadImage(textureByte))
                    {
                        texture.mainTexture = textureExternal;
                    }
                }
            }
			labelText.text = Localization.Get (slideText [i]);
			labelTTC.text = Localization.Get ("taptocontinue");
			while(t<=TimeNext){
				t+=Time.deltaTime;
				// With TimeNext 0.61 and 0.1 s frames, the seventh frame gives t=0.7 and a ratio
				// above 1, which Color.Lerp clamps to full white.
				color = Color.Lerp(Color.black,Color.white,t/TimeNext);
				texture.color = color;
				labelText.color = color;
				labelTTC.color = color;
				yield return null;
			}
			t=0;
			while (t<=TimeShow) {
				t+=Time.deltaTime;
				// A mouse release ends the hold early, but the fade-out below still runs.
				if(Input.GetMouseButtonUp(0)) break;
				yield return null;
			}
			t=0;
			while (t<=TimeNext) {
				t+=Time.deltaTime;
				color = Color.Lerp(Color.white,Color.black,t/TimeNext);
				texture.color = color;
				labelText.color = color;
				labelTTC.color = color;
				yield return null;
			}
			t=0;
		}
		isPlay = false;
        Disabled();
        // Frees assets no longer referenced, such as textures from earlier slides.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        AlchemyPlayer.Instance.IsSlideShow = false;
        AlchemyPlayer.Instance.IsFreez--;
    }
}
