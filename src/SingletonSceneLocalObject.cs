/*
 * A per-type singleton base: Instance finds the first scene object of type T and caches it until
 * application quit. InstanceCheckOnAwake destroys any other copy's component.
 */
using UnityEngine;

// 継承クラスはDestoroytoでシーン遷移すると壊す設定に

public class SingletonSceneLocalObject<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;

    public static T Instance {
        get {
            if (m_instance == null) {
                m_instance = (T)FindObjectOfType (typeof(T));
                Debug.Log ("created SingletonSceneLocalObject (" + typeof(T) + ")");
            }
            return m_instance;
        }
    }

    protected bool InstanceCheckOnAwake ()
    {
        if (this == SingletonSceneLocalObject<T>.Instance) {
            return true;
        }

        Debug.LogError ("Singleton InstanceCheckOnAwake error");
        // Destroys only this component, not its GameObject.
        Destroy (this);

        return false;
    }

    private void OnApplicationQuit ()
    {
        m_instance = null;
    }
}
