using UnityEngine;

/// <summary>
/// Toggles between the hidden position set by SetNullPos and the position it had in Awake, moving
/// over timeShow seconds in world space.
/// </summary>
public class showButton : MonoBehaviour {

    public float timeShow = 0.5f;
    float timer = 0f;

    Vector3 nullPos;
    Vector3 showPos;
    Vector3 start;
    Vector3 end;
    bool progress;
    bool show;

    void Awake()
    {
        showPos = transform.position;
    }

    void Update()
    {
        if (progress)
        {
            if (timer <= timeShow)
            {
                timer += Time.deltaTime;
                transform.position = Vector3.Lerp(start, end, timer / timeShow);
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
        // Clicks during a move are ignored.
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

    public void SetNullPos(Vector3 worldPos)
    {
        nullPos = worldPos;
        transform.position = worldPos;
    }
}
