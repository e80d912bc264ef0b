/*
 * Rotates this object between the rest rotation given to SetNullPos and a fixed -90 degree turn
 * about z, over timeShow seconds, toggled by Click. A click during a rotation is ignored, because
 * Show and Hide only start when no rotation is in progress.
 */
using UnityEngine;

public class RotateButton : MonoBehaviour {

    public float timeShow = 0.5f;
    float timer = 0f;
    
    Quaternion nullPos;
    Quaternion showPos;
    Quaternion start;
    Quaternion end;
    bool progress;
    bool show;

    void Awake()
    {
        // The shown rotation is absolute, not added to the rest rotation.
        showPos = Quaternion.Euler(new Vector3(0f, 0f, -90f));
    }

	void Start () {
        progress = false;
        show = false;
	}
	
	void Update () {
        if (progress)
        {
            if (timer <= timeShow)
            {
                timer += Time.deltaTime;
                // Quaternion.Lerp clamps its factor, so the final step lands on the end rotation.
                transform.rotation = Quaternion.Lerp(start, end, timer / timeShow);
            }
            else
            {
                timer = 0f;
                progress = false;
            }
        }
	}

    void Show()
    {
        if (!progress)
        {
            start = nullPos;
            end = showPos;
            show = true;
            timer = 0f;
            progress = true;
        }
    }

    void Hide()
    {
        if (!progress)
        {
            start = showPos;
            end = nullPos;
            show = false;
            timer = 0f;
            progress = true;
        }
    }

    public void Click()
    {
        if (show)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }

    public void SetNullPos(Quaternion nullQuaternion)
    {
            transform.rotation = nullQuaternion;
        nullPos = nullQuaternion;
    }

}
