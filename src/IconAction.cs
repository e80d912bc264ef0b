/*
 * Fades the child sprite from clear to white over timer seconds once Show is called, then switches
 * on the glow object passed to Show and stops. OnEnable must run before Show, because Show writes
 * to the sprite that OnEnable caches.
 */
using UnityEngine;

public class IconAction : MonoBehaviour {

    public float timer = 0.8f;
    private GameObject Glow;
    private float time;
    private bool show;
    Color color;

    UISprite sprite;

    void OnEnable()
    {
        sprite = GetComponentInChildren<UISprite>();
        color = Color.white;
        sprite.color = Color.clear;
    }

    void Update()
    {
        if (show)
        {
            if (time <= timer)
            {
                time += Time.deltaTime;
                // Color.Lerp clamps its factor, so the last step lands on full white even when
                // time has gone slightly past timer.
                sprite.color = Color.Lerp(Color.clear, color, time / timer);
            }
            else
            {
                if (null != Glow && !Glow.activeSelf)
                {
                    Glow.SetActive(true);
                }
                show = false;
                time = 0f;
            }
        }
    }

    public void Show(GameObject Glow)
    {
        this.Glow = Glow;
        sprite.color = Color.clear;
        show = true;
        time = 0f;
    }

}
