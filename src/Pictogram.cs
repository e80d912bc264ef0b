/*
 * Drives one element icon through a state machine that Update advances: a click bounce and return
 * to rest, a Bezier flight to the centre when it meets another icon, the merge check there, and a
 * flight back when the merge fails. Home and Click start their flows only from the idle State,
 * while Centr, Back, Show and Reset force a state. Icons meet through a physics overlap on layer 8
 * with matching tags. The static CreatedParticles and isUp are shared by all icons: particles are
 * spawned once per merge, and the flight side alternates with every call.
 */
using UnityEngine;

public class Pictogram : MonoBehaviour {

	public float timeReset = 1f;
	float timeClick = 0.1f;
	
    public GameObject Icon;
    public GameObject Glow;
    public GameObject Label;
	public GameObject Particles;
	static GameObject CreatedParticles = null;
	float radius = 0.05f;
	
	static bool isUp = false;
	
	IconAction iconAction;
    Vector3 nullPos;
    /// <summary>
    /// The setter takes a world position but stores the local position it produces; Click and Reset
    /// return the icon to this local point.
    /// </summary>
    public Vector3 NullPosition 
    { 
        get
        {
            return nullPos;
        }
        set
        {
            transform.position = value;
            nullPos = transform.localPosition;
        }
    }
    ControllerGame_v2 controller = null;
    float timer = 0f;
    Vector3 maxPositionClick = Vector3.zero;
    Vector3 localScale;
    Vector3 startPosition;
    string NameElement;
	string resultUnion;

    BezierCurves bezier = null;
    enum pictogramStatus
    {
        State,
        Move,
		Click,
		Creating,
		Reset,
		Clicked,
        MoveBezierForward,
        MoveBezierBack,
        CheckUnion,
        Show,
		Rotating,
		Back,
    }

    pictogramStatus status;

    /// <summary>
    /// Must run before Update, which uses controller and iconAction. It hides the icon, the glow
    /// and this object, and records the scale that Reset restores.
    /// </summary>
    public void Init()
    {
        controller = Camera.main.GetComponentInChildren<ControllerGame_v2>();
        NameElement = GetComponentInChildren<UILocalize>().key;
        iconAction = AddOrReturn<IconAction>(Icon) as IconAction;
        SetActiveObject(Icon, false);
        SetActiveObject(Glow, false);
        SetActiveObject(this.gameObject, false);
        localScale = transform.localScale;
    }

    void Update()
    {
        switch (status)
        {
        case pictogramStatus.State:
            break;
        
		case pictogramStatus.Reset:
            // Lerping from the current position with a growing factor makes the return ease in;
            // once timer reaches timeReset the factor is 1, the position matches exactly and the
            // state goes idle.
            if (transform.localPosition != nullPos)
            {
                timer += Time.deltaTime;
                transform.localPosition = Vector3.Lerp(transform.localPosition, nullPos, timer / timeReset);
            }
            else
            {
                timer = 0f;
                status = pictogramStatus.State;
            }
            break;
		
		case pictogramStatus.Creating:
			Collider[] cld;
			cld = Physics.OverlapSphere(transform.position, radius, 1 << 8);
			foreach(Collider c in cld)
			{
				// The first collider that is another object with the same tag decides the outcome,
				// and the return skips the ResetElement call below.
				if (c.gameObject != this.gameObject && c.gameObject.tag == this.tag)
				{
					resultUnion = AlchemyPlayer.Instance.GetUnionElement(NameElement, c.gameObject.GetComponentInChildren<UILocalize>().key);
					if (resultUnion != null)
					{
                        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Create element", Localization.Get(resultUnion));
						// Only the first icon to succeed while no particles exist plays the sound
						// and spawns them; its partner sees them already present and only starts
						// rotating.
						if (null == CreatedParticles)
						{
                            AudioList.Instance.PlayAudioClip("ElementCreate");
							CreatedParticles = Instantiate(Particles, Particles.transform.position, Particles.transform.rotation) as GameObject;
						}
						SetActiveObject(Icon, false);
						SetActiveObject(Glow, false);
						status = pictogramStatus.Rotating;
					}
					else
					{
                        GameAnalistic.SendEvent("Level", Application.loadedLevelName, "Create element", "Error", Localization.Get(NameElement), Localization.Get(c.gameObject.GetComponentInChildren<UILocalize>().key));
						Back();
					}
					return;
				}
			}
			// With no partner in range this runs every frame while the state stays Creating; the
			// state is not changed here.
			controller.ResetElement();
			break;
		
		case pictogramStatus.Clicked:
			timer = 0f;
			// Bounce target is 64 local units above the current position; the Click state animates
			// toward it starting on the next frame.
			maxPositionClick = transform.localPosition + new Vector3(0f, 64f, 0f);
			status = pictogramStatus.Click;
			break;
		
		case pictogramStatus.Click:
			if (timer < timeClick)
			{
				// The bounce starts from the rest position rather than the current one, lasts
				// timeClick (0.1 s), and then Reset eases the icon back.
				transform.localPosition = Vector3.Lerp(nullPos, maxPositionClick, timer / timeClick);
				timer += Time.deltaTime;
			}
			else
			{
				timer = 0f;
				status = pictogramStatus.Reset;
			}
			break;
        
		case pictogramStatus.MoveBezierForward:
            if (timer <= timeReset)
            {
                timer += Time.deltaTime;
                transform.position = bezier.MoveForward(timer / timeReset);
            }
            else
            {
                timer = 0f;
				status = pictogramStatus.Creating;
            }
            break;
        
		case pictogramStatus.CheckUnion:
			// cld is the variable declared in the Creating case, since all switch sections share
			// one scope.
			cld = Physics.OverlapSphere(transform.position, radius, 1 << 8);
			foreach(Collider c in cld)
			{
				if (c.gameObject != this.gameObject && c.gameObject.tag == this.tag)
				{
					// Both icons start flying; each Centr call flips the shared isUp, so the two
					// curves bend to opposite sides.
					c.gameObject.GetComponentInChildren<Pictogram>().Centr();
					Centr();
					break;
				}
				// Runs only when the last collider is reached with no partner found; with no
				// colliders the state stays CheckUnion and is checked again next frame.
				if (c == cld[cld.Length - 1])
				{
					controller.CreateParticleClick(transform.position);
					status = pictogramStatus.Reset;
				}
			}
            break;

        case pictogramStatus.Show:
            // Lasts one frame: it starts the icon fade, records the position that Back later uses
            // as the curve start, and goes idle.
            iconAction.Show(Glow);
            status = pictogramStatus.State;
            startPosition = transform.position;
            break;
		
		case pictogramStatus.Rotating:
			if (null != CreatedParticles)
			{
				transform.Rotate(transform.forward, 360f * Time.deltaTime);
				// Spins 360 degrees per second about its own forward axis and shrinks by at least
				// 10 percent of the remaining scale each frame, until CreatedParticles compares
				// equal to null.
				transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime + 0.1f);
			}
			else
			{
				controller.CreateNewElement(resultUnion);
				controller.ResetElement();
			}
			break;
		
		case pictogramStatus.Back:
			if (bezier != null)
			{
				timer = 0f;
				status = pictogramStatus.MoveBezierBack;
                AudioList.Instance.PlayAudioClip("ElementFly", 0.4f);
			}
			else
			{
				controller.ResetElement();
			}
			break;
		
		case pictogramStatus.MoveBezierBack:
            if (timer <= timeReset)
            {
                timer += Time.deltaTime;
                transform.position = bezier.MoveBack(timer / timeReset);
            }
            else
            {
				timer = 0f;
				// Input is unblocked only when the return flight ends; Centr and Back set
				// StopAction to block it.
				AlchemyPlayer.Instance.StopAction = false;
                status = pictogramStatus.State;
            }
            break;

        }
		// Keeps the icon and glow following this transform every frame while the icon is active.
		if (Icon.activeSelf)
		{
			Icon.transform.position = transform.position;
			Glow.transform.position = transform.position;
		}
    }

    void SetActiveObject(GameObject obj, bool active)
    {
        if(obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }

    public void Home()
    {
		AlchemyPlayer.Instance.StopAction = false;
		if (status == pictogramStatus.State)
		{
			status = pictogramStatus.CheckUnion;
		}
    }

    public void Click()
    {
        AudioList.Instance.PlayAudioClip("ElementClick", 0.8f);
		if (status == pictogramStatus.State)
		{
			status = pictogramStatus.Clicked;
		}
		ShowLabel();
    }

    public void Centr()
    {
        Vector3 pos = transform.position;
        // x is the screen aspect ratio, with its sign taken from isUp. For example, on a 16:9
        // screen with isUp false and a start y of 0.3, the control points are (1.78, 1, z) and
        // (1.78, -1, z), and the curve ends at the world origin.
        float x = isUp ? -(float)Screen.width / Screen.height : (float)Screen.width / Screen.height;
        Vector3 firstControl = new Vector3(x, (pos.y>0f)?1f:-1f, pos.z);
        Vector3 secondControl = new Vector3(x, (pos.y > 0f) ? -1f : 1f, pos.z);
        bezier = new BezierCurves(pos, firstControl, secondControl, Vector3.zero);

        AlchemyPlayer.Instance.StopAction = true;
        timer = 0;
        isUp = !isUp;
        AudioList.Instance.PlayAudioClip("ElementFly", 0.4f);
        status = pictogramStatus.MoveBezierForward;
    }

    public void Back()
    {
        // Reuses the curve from the last Centr call, re-anchored between the position recorded at
        // Show and the current position; with no curve, the Back state calls ResetElement instead.
        if (bezier != null)
        {
            bezier.SetStart(startPosition);
            bezier.SetEnd(transform.position);
        }
        AlchemyPlayer.Instance.StopAction = true;
        timer = 0;
        status = pictogramStatus.Back;
        // Both failing icons call Back and each flips isUp, so the error sound plays for only one
        // of them.
        isUp = !isUp;
        if (isUp)
        {
            AudioList.Instance.PlayAudioClip("IncorrectUnion", 0.8f);
        }
    }

    public void Show()
    {
        Icon.transform.position = transform.position;
        SetActiveObject(Icon, true);
        ShowLabel();
        status = pictogramStatus.Show;
    }

	public void Reset()
	{
		SetActiveObject(Glow, false);
		SetActiveObject(Icon, false);
		AlchemyPlayer.Instance.StopAction = false;
		timer = 0f;
		transform.localScale = localScale;
		transform.rotation = Quaternion.identity;
		status = pictogramStatus.State;
	}

    void ShowLabel()
    {
        ElementNameShow.Instance.Create(NameElement, transform.position);
    }

    /// <summary>
    /// Looks on the object and its children first; if nothing is found, the component is added to
    /// the object itself.
    /// </summary>
    Component AddOrReturn<T>(GameObject objects) where T : Component
    {
        Component obj = objects.GetComponentInChildren(typeof(T));
        if (null == obj)
        {
            objects.AddComponent(typeof(T));
            obj = objects.GetComponentInChildren(typeof(T));
        }
        return obj;
    }

}
