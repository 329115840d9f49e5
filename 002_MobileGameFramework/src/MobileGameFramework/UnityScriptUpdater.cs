using UnityEngine;
using UnityEngine.Events;

namespace MobileGameFramework
{
    /// <summary>
    /// Diese Klasse ist dazu gedacht, alle Scripts außerhalb von MonoBehaviours per Update aufzurufen.
    /// Beispiel:
    /// UnityScriptUpdater.OnUpdate += MyClassInUnityScriptUpdater.UpdateMethod()
    /// </summary>
    public class UnityScriptUpdater : MonoBehaviour
    {
        public delegate void UpdateEvent();
        public static event UpdateEvent OnUpdate;

        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        void Update()
        {
            if (OnUpdate != null)
            {
                OnUpdate();
            }
        }
    }
}
