// Stand-in for the Android plugin's SA_Singleton: one shared component of type T, found in the scene or created.
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T mInstance;

    public static T instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
                if (mInstance == null)
                {
                    mInstance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return mInstance;
        }
    }
}
