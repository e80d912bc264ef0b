/*
 * Moves a label upward by 512 local units over two seconds while fading it out, keeping its x
 * inside the screen width, and then destroys its own game object. Play places the label, sets its
 * localized key and starting point, and starts the motion that Update runs.
 */
using UnityEngine;

public class LabelAnimation : MonoBehaviour {

    const float dHeight = 768;
    const float border = 10f;
    [SerializeField]
    bool play;
    float timer = 0f;
    float timePlay = 2f;
    float screenWidth = 1365f;

    UILabel label;
    Color color;
    Color clear;

    Vector3 up;
    Vector3 start;

    void Awake()
    {
        label = GetComponentInChildren<UILabel>();
        color = label.color;
        clear = new Color(color.r, color.g, color.b, 0f);
        screenWidth = GetMaxWidth(Screen.width, Screen.height);
    }

    private float GetMaxWidth(int width, int height)
    {
        // Width in units for a 768-unit reference height, for example 768 * 1920 / 1080 ≈ 1365.3
        // on a 1920x1080 screen.
        return dHeight * width / height;
    }

    void Update()
    {
        if (play)
        {
            if (timer <= timePlay)
            { 
                timer += Time.deltaTime;
                float t = timer / timePlay;
                // The cubed factor keeps the label mostly opaque at first; halfway through, alpha
                // has dropped by only 12.5 percent.
                label.color = Color.Lerp(color, clear, t*t*t);
                transform.localPosition = Vector3.Lerp(start, up, t);
                float offset = GetOffset(label.width, screenWidth);
                // The clamp is applied after each lerp step, so a label near an edge is pulled
                // back every frame and never drifts out.
                float x = Mathf.Clamp(transform.localPosition.x, -offset, offset);
                transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
            }
            else
            {
                play = false;
                timer = 0f;
                Destroy(this.gameObject);
            }
        }
    }

    public void Play(string Name, Vector3 position)
    {
        transform.position = position;
        // The world position is applied first and then local z is lowered by 40, so the offset is
        // in the parent's space.
        transform.localPosition -= Vector3.forward * 40f;
        GetComponentInChildren<UILocalize>().value = Name;
        start = transform.localPosition;
        up = start + Vector3.up * 512f;
        play = true;
        timer = 0;
    }

    private float GetOffset(float width, float screenWidth)
    {
        // Keeps half the label width plus a 10-unit border clear; with screenWidth 1365 and a
        // label 200 wide, x is clamped to ±1255.
        return (screenWidth - width * 0.5f - border);
    }
}
