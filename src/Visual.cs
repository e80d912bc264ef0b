/*
 * Controls an element's visuals. Init hides the element and its masks when AlchemyPlayer reports
 * it not visible, and otherwise enables a jellyCreate on it. Play steps through the Sprites names
 * every delta seconds for TimePlay seconds, then returns to Sprites[0]. Create shows the masks,
 * restarts jellyCreate and clears StopAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class Visual : MonoBehaviour {

    public List<string> Sprites;
    public List<GameObject> MaskList;
    public bool play = false;

    /// <summary>
    /// Index into Sprites of the frame now shown.
    /// </summary>
    private int i = 0;
    private float timer = 0;
    private float lastTime = 0;
    private UISprite sprite;

    private string elementName;

    float delta = 0.21f;
    public float TimePlay = 6.1f;

    public void Init(){
        sprite = GetComponentInChildren<UISprite>();
        elementName = GetComponentInChildren<UILocalize>().key;
        if(!AlchemyPlayer.Instance.ElementIsVisible(elementName)){
            foreach(GameObject m in MaskList){
                m.SetActive( false );
            }
            this.gameObject.SetActive( false );
        } else {
            jellyCreate create = this.AddOrReturn<jellyCreate> (gameObject) as jellyCreate;
            // The enable setter resets the scale to one and restarts the timer, while enabled
            // switches the component on.
            create.enable = true;
            create.enabled = true;
        }
    }
    // Update is called once per frame
    private void Update () {
        if(play){
            if(TimePlay >= timer){
                timer += Time.deltaTime;
                // Switches frames each time at least delta seconds have passed. With 0.21 s over
                // 6.1 s that is about 29 switches, and i wraps to 0 after the last name.
                if(timer - lastTime >= delta){
                    lastTime = timer;
                    i = (++i < Sprites.Count)?i:0;
                    sprite.spriteName = Sprites[i];
                }
            } else {
                sprite.spriteName = Sprites[0];
                timer = 0;
                play = false;
            }
        }
    }

    public void Play(){
        play = true;
        // Resets the timers but not i, so a new run continues from the last frame index.
        timer = 0;
        lastTime = 0;
    }

    public void Create(){
        foreach(GameObject m in MaskList){
            m.SetActive( true );
        }
        jellyCreate create = this.AddOrReturn<jellyCreate> (gameObject) as jellyCreate;
        create.enable = true;
        AlchemyPlayer.Instance.StopAction = false;
    }

    /// <summary>
    /// Searches the children first. If nothing is found, it adds the component to the object itself
    /// and queries again.
    /// </summary>
    private Component AddOrReturn<T>( GameObject objects) where T : Component{
    
        Component comp = objects.GetComponentInChildren (typeof(T));
        if (null == comp) {
            objects.AddComponent (typeof(T));
            comp = objects.GetComponentInChildren (typeof(T));
        }
    
        return comp;
    }
}
