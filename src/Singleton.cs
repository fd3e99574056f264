/*
 * Gives each subclass a single static instance. The Instance getter finds an existing component of
 * the type or, failing that, adds one to a GameObject named Managers, creating that object if
 * needed. Awake registers the first instance and runs OnAwake for it, and destroys the whole
 * GameObject of any later duplicate.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed
            // instance is looked up again.
            if (instance == null)
            {
                T inst = (T)Object.FindObjectOfType(typeof(T));
                if (inst == null)
                {
                    GameObject go = GameObject.Find("Managers");
                    if (go == null)
                        go = new GameObject("Managers");

                    instance = go.AddComponent<T>();
                }
                else
                {
                    instance = inst;
                }
            }
            return instance;
        }
    }

    private void Awake()
    {
        // If Instance was read before this Awake ran, instance already equals this, so OnAwake
        // still runs once.
        if (instance == null)
        {
            instance = this as T;
            OnAwake();
        }
        else
            if (instance == this as T)
                OnAwake();
            else
                Destroy(gameObject);
    }

    protected virtual void OnAwake() { }
        
}
