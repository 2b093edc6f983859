/*
 * Generic base that gives each MonoBehaviour subclass T one shared instance, found on first
 * access. The getter caches a scene object of type T, or creates a GameObject carrying T that
 * survives scene loads.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    private static T s_Singleton;

    private static object _lock = new object();

    private static bool s_Destroyed = false;

    // This defines a static instance property that attempts to find the manager object in the scene and returns it to the caller.

    public static T instance
    {
        get
        {
            lock (_lock)
            {
                // Unity's overloaded null check also treats a destroyed object as null, so a
                // destroyed instance triggers a fresh lookup.
                if (s_Singleton == null)
                {
                    s_Singleton = (T)FindObjectOfType(typeof(T));

                    // Finding more than one only logs an error; the first one found is still
                    // cached and returned.
                    if (FindObjectsOfType(typeof(T)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong  - there should never be more than 1 singleton! Reopening the scene might fix it.");

                        return s_Singleton;
                    }

                    if (s_Singleton == null)
                    {
                        GameObject singleton = new GameObject();

                        s_Singleton = singleton.AddComponent<T>();

                        singleton.name = typeof(T).ToString();

                        DontDestroyOnLoad(singleton);
                    }
                }

                return s_Singleton;
            }
        }
    } 

    public void OnDestroy()
    {
        s_Destroyed = true;
    }
}
