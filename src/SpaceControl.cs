/*
 * Holds the ordered list of planets and the index of the active one, and turns the space object
 * around its y axis to face that planet. SpaceCameraControl calls SetNextPlanet or SetPrevPlanet,
 * which change the index and restart OrbitRotate, and reads distance and timeAction to move the
 * camera in step. Drag deltas reach the active planet through SetRotatePropities, and every getter
 * or method that indexes the list checks the bounds first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpaceControl : MonoBehaviour
{
    #region attributed 
    /// <summary>
    /// Starts at 0, the first planet; only SetNextPlanet and SetPrevPlanet change it, and both keep
    /// it inside the list.
    /// </summary>
    private int planetIndex;

    [SerializeField] private List<PlanetControl> planets = new List<PlanetControl>();
    /// <summary>
    /// Degrees of y rotation per planet index.
    /// </summary>
    [SerializeField] private float angleNext = 7.2f;
    [SerializeField] private float timeRotate = 1.2f;
    [SerializeField] private float distancePlanet = 256f;
    #endregion

    #region Singletiton
    private static SpaceControl instance = null;

    public static SpaceControl Instace
    {
        get
        {
            if (instance == null)
            {
                // Looked up in the scene once and cached; stays null when no SpaceControl exists.
                instance = FindObjectOfType(typeof(SpaceControl)) as SpaceControl;
            }
            return instance;
        }
    }
    #endregion;

    #region public Methods
    public bool SetNextPlanet()
    {
        // With 3 planets, index 2 gives 3 < 3, so nothing changes and false is returned.
        if (planetIndex + 1 < planets.Count)
        {
            GameAnalistic.SendEvent("Earth:Rotate space right");
            planetIndex++;
            // Started and stopped by name, so a new turn replaces one still running instead of
            // both lerping the rotation.
            StopCoroutine("OrbitRotate");
            StartCoroutine("OrbitRotate");
            return true;
        }
        else return false;
    }

    public bool SetPrevPlanet()
    {
        if (planetIndex - 1 >= 0)
        {
            GameAnalistic.SendEvent("Earth:Rotate space left");
            planetIndex--;
            StopCoroutine("OrbitRotate");
            StartCoroutine("OrbitRotate");
            return true;
        }
        else return false;   
    }
    #endregion;

    #region Getters
    public float distance
    {
        get
        {
            if (planetIndex < planets.Count && planetIndex >= 0)
            {
                // Index 2 with the default 256 gives 512; an empty list gives 0.
                return planetIndex * distancePlanet;
            }
            return 0;
        }
    }

    public float defaultDistance
    {
        get { return distancePlanet; }
    }

    public float timeAction
    {
        get { return timeRotate; }
    }

    public bool ActivePlanetIsOpen
    {
        get
        {
            if (planetIndex < planets.Count && planetIndex >= 0)
            {
                return AlchemyPlayer.Instance.IsOpenedPlanet(planets[planetIndex].planetName);
            }
            return false;
        }
    }
    #endregion

    #region Methods
    public void SetRotatePropities(float x,float y)
    {
        if (planetIndex < planets.Count && planetIndex >= 0)
        {
            planets[planetIndex].SetRotatePropities(x, y);
        }
    }
    #endregion

    #region IEnumerators

    IEnumerator OrbitRotate()
    {
        if (planetIndex < planets.Count && planetIndex >= 0)
        {
            #region easy realization and good performance
            if (MessageManager.messagesSumm > 0)
                MessageManager.hideOne = true;
            // angle of rotation on y axis
            float y = planetIndex * angleNext;
            // angle axis x and z on planet (no rotation depend by these axises , quaternion for universal multiplication)
            Vector3 angleRotate = transform.rotation.eulerAngles;
            // init quaternionds for lerp
            Quaternion startRotate = transform.rotation;
            // calculating end angle euler and create new quaternion for lerp
            Quaternion endRotate = Quaternion.Euler(angleRotate.x, y, angleRotate.z);
            // rotation of the spacecraft to increase of decrease
            float t = 0;
            // Quaternion.Lerp clamps past 1, so the last frame lands on endRotate; at index 3 the
            // turn ends at 21.6 degrees.
            while (t <= timeRotate)
            {
                t += Time.deltaTime;
                transform.rotation = Quaternion.Lerp(startRotate, endRotate, t / timeRotate);
                yield return null;
            }
            // A planet that is not open shows "lockedPlanet" after the turn.
            if(!ActivePlanetIsOpen)MessageManager.Instance.ShowMessage("lockedPlanet", 1200, AlchemyPlayer.TextColor);
            #endregion                   

        }
    }

    public void ResetScoreLevels()
    {
        // Passing true includes inactive children, so labels and locations on planets not
        // currently shown are refreshed as well.
        LevelScoreLabel[] labels = GetComponentsInChildren<LevelScoreLabel>(true);
        foreach (var label in labels)
        {
            label.Refresh();
        }

        LevelOpenControl[] controles = GetComponentsInChildren<LevelOpenControl>(true);
        foreach (var control in controles)
        {
            control.ShowLocation();
        }
    }
    #endregion;
}
