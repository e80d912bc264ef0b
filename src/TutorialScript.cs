/*
 * Runs the guided tutorial on the "Nature" level, or otherwise the level's start message. Start
 * takes the tutorial path only when IsTutorial is set, dev mode is off and the level is "Nature".
 * Any other case clears IsTutorial, saves and shows the start message. The tutorial coroutine
 * first waits for the start message to close. It then disables every collider under this object
 * and opens them step by step: the "water" boxes, the "terra" boxes, and then both spheres. Each
 * step advances when the controller's selectCount changes, and the last when StopAction turns
 * true. A pointer sprite and sliding message windows guide each step, and the animations are
 * started by name so that StopCoroutine with the same name can end them.
 */
using UnityEngine;
using System.Collections;

public class TutorialScript : MonoBehaviour {

    [SerializeField]
    private UISprite PointSprite = null;
    [SerializeField]
    private GameObject MessageWindow = null;
    [SerializeField]
    private GameObject Effect = null;
    [SerializeField]
    private GameObject Dialog = null;
    [SerializeField]
    private GameObject startMessage = null;
    /// <summary>
    /// Set by OnOk and OnCancel: isClose records that the Dialog was closed, and isExecute records
    /// whether OK was chosen. Start resets both.
    /// </summary>
    public bool isExecute = false;
    public bool isClose = false;
    [SerializeField]
    private Vector3 FirstElementPosition = Vector3.zero;
    [SerializeField]
    private Vector3 LastElementPosition = Vector3.zero;
    [SerializeField]
    private float speed = 1.2f;

	void Start () {

        if(null != Dialog){
            Dialog.SetActive(false);
        }

        isExecute = false;
        isClose = false;
		if (AlchemyPlayer.Instance.IsTutorial && !AlchemyPlayer.Instance.IsDevMode && Application.loadedLevelName == "Nature") {
			StartCoroutine(Tutorial ());
		} else {
			AlchemyPlayer.Instance.IsTutorial = false;
			AlchemyPlayer.Instance.Save ();
            // Needs a StartMessageSettings component on the same GameObject.
            GetComponent<StartMessageSettings>().ShowStartMessage(startMessage);
		}
	}

    private IEnumerator Tutorial() {

		// Собираем дату обучения
		GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Play tutorial");
        if(null != startMessage){
            this.GetComponent<StartMessageSettings>().ShowStartMessage(startMessage);
        }
        // Polls every frame. With a nonzero level score the flag is already false, and this loop
        // does not wait.
        while(GetComponent<StartMessageSettings>().isOpen){
            yield return null;
        }

        ControllerGame_v2 controll = Camera.main.GetComponentInChildren<ControllerGame_v2>();

        // Without a controller or pointer sprite the steps are skipped, and IsTutorial keeps its
        // value.
        if( null != controll && null != PointSprite ){
			DisableCollider( this.gameObject );

		yield return new WaitForSeconds(speed);

		// The clone is parented under this object and then tilted 320 degrees around z.
		GameObject point = Instantiate ( PointSprite.gameObject, Vector3.zero, Quaternion.identity ) as GameObject;
		point.transform.parent = this.gameObject.transform;

		point.transform.localRotation = Quaternion.Euler (0, 0, 320f);
		point.transform.localScale = Vector3.one;

		UISprite sprite = point.GetComponent<UISprite> ();
		// Sizes the clone to the source sprite's size in its atlas.
		sprite.width = this.PointSprite.GetAtlasSprite ().width;
		sprite.height = this.PointSprite.GetAtlasSprite ().height;
		sprite.transform.localPosition = FirstElementPosition;
        sprite.atlas = LoadAtlasFromResources.Instance.Atlas;

		Instantiate ( Effect, sprite.transform.position, Effect.transform.rotation );

		// Started by name so the later StopCoroutine("PlayAnimation") can stop it.
		StartCoroutine ("PlayAnimation", sprite);

		EnableCollider ( this.gameObject, "water" );
		GameObject step1 = ShowMessage ("step1");

		// Step one ends on the first selection. Step two below waits until selectCount leaves 1.
		while (controll.selectCount == 0) {
			yield return null;
		}
		
		HideMessage (step1);
		
		StopCoroutine ("PlayAnimation");

		DisableCollider ( this.gameObject );
		float timeFly = 1f, timer = 0f;
		// Flies from wherever PlayAnimation left the pointer to LastElementPosition over one
		// second. At 0.5 s it is halfway, and Lerp clamps any overshoot on the last frame to the
		// end point.
		Vector3 lp = sprite.transform.localPosition;
        while (timer < timeFly){
			timer += Time.deltaTime;
			sprite.transform.localPosition = Vector3.Lerp(lp, LastElementPosition, timer / timeFly);
			yield return null;
		}

		Instantiate ( Effect, sprite.transform.position, Effect.transform.rotation );

		StartCoroutine ("PlayAnimation", sprite);
		EnableCollider ( this.gameObject, "terra" );

		GameObject step2 = ShowMessage ("step2");

		while (controll.selectCount == 1) {
			yield return null;
		}
		
		HideMessage (step2);
		DisableCollider (this.gameObject);

		StopCoroutine ("PlayAnimation");
		// PlayMove now shuttles the pointer between the two element positions.
		StartCoroutine ("PlayMove", sprite);
		
		// Enables only the first sphere collider under "water" and under "terra".
		EnableCollider (this.gameObject, "water", "terra");

		GameObject step3 = ShowMessage ("step3");

		while (!AlchemyPlayer.Instance.StopAction) {
			yield return null;
		}

		StopCoroutine ("PlayMove");
		Destroy (point);
		HideMessage (step3);
		// The final message runs as its own coroutine. IsTutorial is cleared and all colliders
		// under this object are enabled at once, without waiting for the message.
		StartCoroutine (ShowFinalyMessage ("step4"));
		AlchemyPlayer.Instance.IsTutorial = false;
		EnableCollider (this.gameObject);

        }

		yield return null;
	}

	/// <summary>
	/// Clones MessageWindow under this object at the template's local position and sets its layer,
	/// atlas, font and localized text. It then starts the rise by name and returns the clone so
	/// HideMessage can slide it down. The clone is not destroyed here.
	/// </summary>
	private GameObject ShowMessage(string stepMessage){
		GameObject step = Instantiate ( MessageWindow, MessageWindow.transform.position, Quaternion.identity ) as GameObject;

		step.layer = gameObject.layer;
		step.transform.parent = this.transform;
		step.transform.localScale = Vector3.one;
        step.transform.localPosition = MessageWindow.transform.localPosition;

		UISprite sprite = step.GetComponentInChildren<UISprite> ();
		if( null != sprite ){
            sprite.atlas = LoadAtlasFromResources.Instance.Atlas;
		}
		
		UILabel label = step.GetComponentInChildren<UILabel> ();
        label.gameObject.layer = gameObject.layer;
        label.bitmapFont = FontManager.instance.GetActualFontAtlases();
		label.text = Localization.Get (stepMessage);

		StartCoroutine ("UpMessage", step);

		return step;
	}

	private void HideMessage( GameObject step ){
		// Stopping by name ends every running UpMessage, so a message hidden mid-rise stops
		// climbing before it falls.
		StopCoroutine ("UpMessage");
		StartCoroutine ("DownMessage", step);
	}

	private IEnumerator UpMessage( GameObject step){
		float t = 0;
		Vector3 ep = step.transform.localPosition;
		// Starts one sprite height below its target, for example 100 units below for a height of
		// 100. Each frame it lerps from its current position with a growing t/time, so it moves
		// fastest early and sits on the target once t reaches time.
		step.transform.localPosition = step.transform.localPosition - Vector3.up * step.GetComponent<UISprite> ().height;
		float time = speed;
        while (t < time){
			t += Time.deltaTime;
			step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
			yield return null;
		}
	}

	private IEnumerator DownMessage( GameObject step){
		float t = 0;
		// The target is two sprite heights below the current position, which moves the window out
		// of view downward.
		Vector3 ep = step.transform.localPosition - 2 * Vector3.up * step.GetComponent<UISprite> ().height;
		float time = speed;

        while (t < time){
			t += Time.deltaTime;
			step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
			yield return null;
		}
	}

	/// <summary>
	/// Does the same work as ShowMessage followed by HideMessage in one coroutine: it rises, holds
	/// for three seconds and falls.
	/// </summary>
	private IEnumerator ShowFinalyMessage(string stepMessage){
		GameObject step = Instantiate ( MessageWindow, MessageWindow.transform.position, Quaternion.identity ) as GameObject;
		step.transform.parent = this.transform;
		step.transform.localScale = Vector3.one;
        step.transform.localPosition = MessageWindow.transform.localPosition;

		UISprite sprite = step.GetComponentInChildren<UISprite> ();
        if(null != sprite){
            sprite.atlas = LoadAtlasFromResources.Instance.Atlas;
        }

		UILabel label = step.GetComponentInChildren<UILabel> ();
        label.bitmapFont = FontManager.instance.GetActualFontAtlases();
		label.text = Localization.Get (stepMessage);

		float t = 0;
		Vector3 ep = step.transform.localPosition;
		step.transform.localPosition = step.transform.localPosition - Vector3.up * step.GetComponent<UISprite> ().height;
		float time = speed;
		while (t < time) {
			t += Time.deltaTime;
			step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
			yield return null;
		}

		yield return new WaitForSeconds (3);

		t = 0;
		ep = step.transform.localPosition - 2 * Vector3.up * step.GetComponent<UISprite> ().height;
		while (t < time) {
			t += Time.deltaTime;
			step.transform.localPosition = Vector3.Lerp (step.transform.localPosition, ep, t / time);
			yield return null;
		}

	}

	private void DisableCollider( GameObject obj ){

		// The true argument includes inactive children, so objects activated later also come up
		// with their colliders disabled.
		BoxCollider[] colliders = obj.GetComponentsInChildren<BoxCollider> (true);
		foreach (BoxCollider coll in colliders) {
			coll.enabled = false;
		}
		
		SphereCollider[] spheres = obj.GetComponentsInChildren<SphereCollider> (true);
		foreach (SphereCollider coll in spheres) {
			coll.enabled = false;
		}
	}
	
	private void EnableCollider( GameObject obj ){
		
		BoxCollider[] colliders = obj.GetComponentsInChildren<BoxCollider> (true);
		foreach (BoxCollider coll in colliders) {
			coll.enabled = true;
		}

		SphereCollider[] spheres = obj.GetComponentsInChildren<SphereCollider> (true);
		foreach (SphereCollider coll in spheres) {
			coll.enabled = true;
		}
	}

	/// <summary>
	/// Finds the object by name anywhere in the scene and enables only its box colliders, including
	/// those on inactive children.
	/// </summary>
	private void EnableCollider( GameObject obj, string elementName ){

		GameObject element = GameObject.Find(elementName);
		BoxCollider[] colliders = element.GetComponentsInChildren<BoxCollider> (true);
		foreach (BoxCollider coll in colliders) {
			coll.enabled = true;
		}
	}

	private void EnableCollider( GameObject obj, string one, string two ){

		GameObject element = GameObject.Find(one);
		element.GetComponentInChildren<SphereCollider> ().enabled = true;
		GameObject element2 = GameObject.Find(two);
		element2.GetComponentInChildren<SphereCollider> ().enabled = true;
	}

	private IEnumerator PlayAnimation( UISprite pointSprite ){
		// t climbs to just past time, then falls back to 0 and repeats. The pointer ping-pongs
		// between its start and a point 128 up and 64 left. With speed 1.2, each leg takes about
		// 1.2 s.
		float t = 0; float delta = 1.0f, time = speed;
		Vector3 startPosition = pointSprite.transform.localPosition;
		Vector3 lastStep = startPosition + 128 * Vector3.up + 64 * Vector3.left;
		while(true){
			t += delta * Time.deltaTime;
			pointSprite.transform.localPosition = Vector3.Lerp(startPosition, lastStep, t/time);
			if(t > time)
				delta = -1.0f;
			
			if(t <= 0)
				delta = 1.0f;
			
			yield return null;
		}
	}
	
	private IEnumerator PlayMove( UISprite pointSprite ){
		// The first leg runs from LastElementPosition to FirstElementPosition over 2.1 s. The
		// endpoints are then swapped and t restarts, so the pointer moves back and forth.
		float t = 0, timer = 2.1f;
		Vector3 a = this.FirstElementPosition, b = this.LastElementPosition;
		while(true){
			t += Time.deltaTime;
			pointSprite.transform.localPosition = Vector3.Lerp (b, a, t/timer);
			if(t >= timer){
				t = 0;
				Vector3 tmp = a; a = b; b = tmp;
			}
			yield return null;
		}
	}

    public void OnOk(){
        AudioList.Instance.PlayAudioClip("ButtonClick");
        Dialog.GetComponent<SettingsClick>().Close();
        isExecute = true;
        isClose = true;
    }

    public void OnCancel(){
        AudioList.Instance.PlayAudioClip("ButtonClick");
        Dialog.GetComponent<SettingsClick>().Close();
        isExecute = false;
        isClose = true;
    }
}
