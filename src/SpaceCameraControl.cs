/*
 * Drives the space-scene camera and turns mouse or touch input into planet rotation, level
 * selection and swipes between planets. Input is handled as a small state machine: the controller
 * delegate holds the current state method, LateUpdate calls it every frame with the previous and
 * current pointer positions, and each state reassigns controller to move on. Setting controller to
 * null stops input handling while a camera move runs, and FocusedPlanet restores WaitAction when
 * its move ends. SpaceControl supplies the planet index, distances and timing, and receives
 * rotation deltas and planet changes.
 */
using UnityEngine;
using System.Collections;

public class SpaceCameraControl : MonoBehaviour
{
    #region SaveData.CameraControlerDelegate

    /// <summary>
    /// Signature shared by all input states: the pointer position from the last handled frame and
    /// the one from this frame.
    /// </summary>
    private delegate void CameraControlerDelegate(Vector3 lastPosition, Vector3 newPosition);
    #endregion;

    #region SaveData.Attributeds
    /// <summary>
    /// Pixel threshold that separates a tap from a drag and a swipe from a short move; Awake
    /// replaces it when the screen reports a DPI.
    /// </summary>
    private float Sensitivity = 64;

    private Vector3 startPosition = Vector3.zero;

    private Vector3 prevMousePosition = Vector3.zero;
    /// <summary>
    /// Screen position where a press on an object began, compared with the release point to decide
    /// whether the gesture was a tap.
    /// </summary>
    private Vector3 firsDown = Vector3.zero;

    [SerializeField]
    private GameObject cloud;
    [SerializeField]
    private GameObject audioList;
    [SerializeField]
    private GameObject fbDlg;
    #endregion;


    #region controller

    /// <summary>
    /// Current input state; while it is null, LateUpdate does nothing.
    /// </summary>
    private CameraControlerDelegate controller = null;

    #endregion

    #region SaveData.ProcessingMonoBehaviors
    void Awake()
    {
        // Kept as the base for every later move: each planet's camera position is startPosition
        // plus forward times SpaceControl.distance.
        startPosition = transform.position;
        transform.position = startPosition + Vector3.forward * SpaceControl.Instace.distance;

        MainGame.Instance.Init(cloud, audioList, fbDlg);

        // BackCamera starts the camera a sixth of defaultDistance behind the placed position and
        // eases it forward; with the default 256 that is about 42.7 units over timeAction seconds.
        StartCoroutine(BackCamera(transform.position, SpaceControl.Instace.defaultDistance / 6));
        // Scales the threshold with screen density, e.g. 326 dpi gives 65.2 pixels; a reported DPI
        // of 0 keeps 64.
        Sensitivity = Screen.dpi != 0 ? Screen.dpi / 5 : Sensitivity;

        controller = WaitAction;
    }

    void Start()
    {
        SlideShow slideShow = FindObjectOfType(typeof(SlideShow)) as SlideShow;
        if (slideShow != null && !slideShow.isPlay)
        {
            slideShow.Disabled();
        }
    }

	void LateUpdate ()
    {
        // prevMousePosition is updated by the states themselves, so what counts as the last
        // position depends on the current state.
        if (controller != null) controller(prevMousePosition, Input.mousePosition);
	}
    #endregion;

    #region DelegateCallers
    void WaitAction(Vector3 prevPos, Vector3 actualPos)
    {
        // Presses are ignored while AlchemyPlayer.IsFreez is non-zero, for example during the
        // splash fade in Zastavka.
        if (Input.GetMouseButtonDown(0) && AlchemyPlayer.Instance.IsFreez == 0)
        {
            // A press that hits a collider on layer 9 or 11 starts a drag or tap on an object; any
            // other press becomes a possible swipe.
            if (TouchIsControl(actualPos))
            {
                firsDown = actualPos;
                controller = WaitUpObject;
            }
            else
            {
                controller = WaitSlideSpace;
            }

        }
        // Stored every frame so the next state's first delta is measured from the press point.
        prevMousePosition = actualPos;

    }

    void WaitUpObject(Vector3 lastPosition, Vector3 newPosition)
    {
        if (!Input.GetMouseButtonUp(0))
        {
            // Only this frame's delta is sent: vertical movement as the first rotation value and
            // horizontal movement, negated, as the second.
            float offsetY = newPosition.y - lastPosition.y;
            float offsetX = newPosition.x - lastPosition.x;
            SpaceControl.Instace.SetRotatePropities(offsetY, -offsetX);
            prevMousePosition = newPosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release within Sensitivity of firsDown counts as a tap; anything farther is a
            // finished drag and returns to WaitAction.
            if (Vector3.Distance(newPosition, firsDown) < Sensitivity)
            {
                string name = CheckLocation(newPosition);

                if (!string.IsNullOrEmpty(name))
                {
                    // Only an opened level is loaded: rotation is zeroed, the camera flies forward
                    // and controller is set to null, which ForwardCamera does not restore. A
                    // closed level or a tap on nothing returns to waiting.
                    if (AlchemyPlayer.Instance.IsOpenedLevel(name))
                    {
                        SpaceControl.Instace.SetRotatePropities(0, 0);
                        AudioList.Instance.PlayAudioClip("Space", 1);
                        MainGame.Instance.LoadGame(name);

                        StopAllCoroutines();
                        StartCoroutine(ForwardCamera(transform.position, SpaceControl.Instace.defaultDistance / 6));

                        controller = null;
                        return;
                    }
                    else
                    {
                        controller = WaitAction;
                        return;
                    }
                }
                else
                {
                    controller = WaitAction;
                    return;
                }
            }
            else
            {
                controller = WaitAction;
                return;
            }
        }
    }

    /// <summary>
    /// Same per-frame drag as WaitUpObject but without tap detection: a release simply returns to
    /// WaitAction.
    /// </summary>
    void RotatePlanet(Vector3 lastPosition, Vector3 newPosition)
    {
        if (Input.GetMouseButtonUp(0))
        {
            // --- Click on mobile device --- \\
            controller = WaitAction;
        }
        else
        {
            float offsetY = newPosition.y - lastPosition.y;
            float offsetX = newPosition.x - lastPosition.x;
            SpaceControl.Instace.SetRotatePropities(offsetY, -offsetX);
            prevMousePosition = newPosition;
        }
    }

    /// <summary>
    /// prevMousePosition is not updated in this state, so lastPosition stays the press point and
    /// the check uses the whole horizontal distance of the gesture.
    /// </summary>
    void WaitSlideSpace(Vector3 lastPosition, Vector3 newPosition)
    {
        if (Input.GetMouseButtonUp(0))
        {
            // With Sensitivity 64, a drag from x=300 to x=400 (+100) moves to the previous planet,
            // from 400 to 300 (-100) to the next, and a 40-pixel move only resets the state.
            if (Sensitivity < newPosition.x - lastPosition.x)
            {
                SlideRightSpace();
            }
            else if (-Sensitivity > newPosition.x - lastPosition.x)
            {
                SlideLeftSpace();
            }
            else
            {
                controller = WaitAction;
            }
        }

    }

    #endregion;

    #region PublicMethods
    public void SlideRightSpace()
    {
        // SetPrevPlanet returns false at the first planet; the camera then stays put and input
        // resumes.
        if (SpaceControl.Instace.SetPrevPlanet())
        {
            // Stops any running camera move so two lerps do not write the position at once; the
            // new FocusedPlanet restores WaitAction when it finishes.
            StopAllCoroutines();
            // The target is computed after the index changed, so the camera heads for the new
            // planet's distance.
            StartCoroutine(FocusedPlanet(transform.position, startPosition + Vector3.forward * SpaceControl.Instace.distance));
            controller = null;
        }
        else
        {
            controller = WaitAction;
        }
    }

    public void SlideLeftSpace()
    {
        if (SpaceControl.Instace.SetNextPlanet())
        {
            StopAllCoroutines();
            StartCoroutine(FocusedPlanet(transform.position, startPosition + Vector3.forward * SpaceControl.Instace.distance));
            controller = null;
        }
        else
        {
            controller = WaitAction;
        }
    }
    #endregion;

    #region PrivatedParts

    string CheckLocation(Vector3 newPosition)
    {
        #region save
        Ray ray = Camera.main.ScreenPointToRay(newPosition);
        float distanece = SpaceControl.Instace.defaultDistance;
        RaycastHit hit;
        // Only layer 11 objects count as level locations; the hit object's name is the level name
        // passed on to LoadGame.
        int mask = 1 << 11;

        if (Physics.Raycast(ray, out hit, distanece, mask))
        {
            return hit.collider.gameObject.name;
        }
        else return null;
        #endregion;
    }

    bool TouchIsControl(Vector3 actualPos)
    {
        Ray ray = Camera.main.ScreenPointToRay(actualPos);
        float distanece = SpaceControl.Instace.defaultDistance;

        // Mask 512 | 2048 = 2560 accepts layers 9 and 11.
        int mask = 1 << 9 | 1 << 11;

        return Physics.Raycast(ray, distanece, mask);
    }
    #endregion;

    #region couroutines

    IEnumerator BackCamera(Vector3 endPosition, float distanceBack)
    {
        // This local startPosition hides the field of the same name; the move begins distanceBack
        // behind endPosition.
        Vector3 startPosition = endPosition + Vector3.back * distanceBack;
        float timer = 0;
        float t = SpaceControl.Instace.timeAction;
        while (timer <= t)
        {
            timer += Time.deltaTime;
            // Vector3.Lerp clamps its factor to 1, so the last step, where timer passes t, lands
            // exactly on endPosition.
            transform.position = Vector3.Lerp(startPosition, endPosition, timer / t);
            yield return null;
        }
    }

    IEnumerator ForwardCamera(Vector3 startPosition, float distanceForward)
    {
        Vector3 endPosition = startPosition + Vector3.forward * distanceForward;
        float timer = 0;
        float t = SpaceControl.Instace.timeAction;
        while (timer <= t)
        {
            timer += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, endPosition, timer / t);
            yield return null;
        }
    }

    IEnumerator FocusedPlanet(Vector3 startPosition, Vector3 endPosition)
    {
        AudioList.Instance.PlayAudioClip("Planet", 1);

        float timer = 0;
        float t = SpaceControl.Instace.timeAction;
        while (timer <= t)
        {
            timer += Time.deltaTime;
            transform.position = Vector3.Lerp(startPosition, endPosition, timer / t);
            yield return null;
        }
        // Reached only when the move was not stopped early, so input resumes once the camera
        // arrives.
        controller = WaitAction;
    }
    #endregion;
}
