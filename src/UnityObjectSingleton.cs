/*
 * Each Awake overwrites a static field with this instance, so GetInstance returns the latest one,
 * or null before any Awake.
 */
using UnityEngine;

public class UnityObjectSingleton : MonoBehaviour
{

    static Object instance;

    public static Object GetInstance()
    {
        return UnityObjectSingleton.instance;
    }

    void Awake()
    {
        UnityObjectSingleton.instance = this;
    }
}
