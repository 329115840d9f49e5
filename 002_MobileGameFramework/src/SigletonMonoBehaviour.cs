/*
 * Generic base that gives one MonoBehaviour type a single scene-persistent instance. The first
 * instance to wake is kept, later ones destroy their GameObject, and the accessor searches the
 * scene when nothing is cached.
 */
using UnityEngine;

/// Singleton monobehaviour template
public class SigletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
    /// The singleton instance.
    private static T _instance { get; set; }

    /// The singleton instance
    public static T instance {
        get {
            if(_instance == false) {
                // If needed, Find Singleton in scene, attention performance!
                _instance = FindObjectOfType(typeof(T)) as T;
            }

            return _instance;
        }
    }

    /// Awake this instance.
    protected virtual void Awake() {
        //   Set as singleton instance
        if(_instance == false) {
            // Derived classes that override Awake must call this base to register.
            _instance = this as T;
        }

        // If this is not the singleton
        if(_instance && _instance != this) {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
