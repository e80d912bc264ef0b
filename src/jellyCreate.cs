using UnityEngine;

public class jellyCreate : MonoBehaviour {

    public float time = 1.25f;
    float timer = 0.1f;
    public float tau = 100f;
    public float delta = 10f;
    Vector3 nullScale;

    public bool on = true;

    /// <summary>
    /// Setting this restarts the pop-in animation from full scale; false makes the object
    /// deactivate once it finishes.
    /// </summary>
    public bool enable{
        set{
            this.transform.localScale = Vector3.one;
            timer = 0;
            on = value;
        }
    }
	// Use this for initialization
	void Awake () {
        // Sprites at least 1536 tall, presumably backgrounds, skip the scale animation entirely.
        if(GetComponentInChildren<UISprite>().height >= 1536)
            return;
        nullScale = this.transform.localScale;
        this.transform.localScale = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
        if (GetComponentInChildren<UISprite> ().height >= 1536)
			return;

        if(timer < time){
            timer += Time.deltaTime;
            // With delta 10 the animation covers x from 0 to 12.5 over 1.25 s; this is a damped
            // sine overshoot that settles near 1.
            float x = pos( timer * delta );
            this.transform.localScale = new Vector3(x * nullScale.x, x * nullScale.y, x * nullScale.z);
        } else {
            this.transform.localScale = nullScale;
            if(!on)
                this.gameObject.SetActive(false);
        }
    }

    float pos(float x){
        // At x = 0, as when the timer restarts on a frame with no delta time, sin(x)/x is 0/0; its
        // limit 1 gives a scale of 0.
        if (x == 0f)
            return 0f;
        return 1 - (Mathf.Exp(-x/tau))*(Mathf.Sin (x) / x);
    }
}
