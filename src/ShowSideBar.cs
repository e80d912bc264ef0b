/*
 * Slides a panel between its starting local position and a hidden position 450 units to the right
 * by default (start minus VectorBack). SetShow(true) slides it in over ShowTime, and it then stays
 * until the same timer reaches VisibleTime, after which it hides by itself. SetShow(false) slides
 * it out.
 */
using UnityEngine;

public class ShowSideBar : MonoBehaviour {

   [SerializeField]
   float ShowTime = 0.5f;
   [SerializeField]
   Vector3 VectorBack = new Vector3(-450f, 0f, 0f);
   Vector3 ShowPosition = Vector3.zero;
   Vector3 HidePosition = Vector3.zero;

   [SerializeField]
   float VisibleTime = 5f;

   float timer = 0f;
   [SerializeField]
   bool showed = false;

   void Start()
   {
      ShowPosition = transform.localPosition;
      HidePosition = ShowPosition - VectorBack;
	}
	
	void Update () {
      if (showed)
      {
         Show(HidePosition, ShowPosition);
      }
      else
      {
         Show(ShowPosition, HidePosition);
      }
   }

   void Show(Vector3 fromVector, Vector3 toVector)
   {
      // One timer covers both the slide and the wait, so the default VisibleTime of 5 s includes
      // the 0.5 s slide. If a shown panel already sits at its target when the timer is reset, the
      // first two branches fail and it switches to hiding on that frame.
      if (timer <= ShowTime && transform.localPosition != toVector)
      {
         timer += Time.deltaTime;
         transform.localPosition = Vector3.Lerp(fromVector, toVector, timer / ShowTime);
      }
      else if (timer > ShowTime && timer < VisibleTime && showed)
      {
         timer += Time.deltaTime;
      }
      else if (showed)
      {
         timer = 0f;
         showed = false;
      }
      else
      {
         // While the panel is hidden, the timer is held at 0 every frame.
         timer = 0f;
      }
   }

   public void SetShow(bool isShow)
   {
      timer = 0f;
      showed = isShow;
   }

}
