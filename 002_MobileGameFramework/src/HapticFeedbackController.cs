/*
 * Keeps one haptic controller alive across scene loads and plays feedback of a given type once or
 * as a spaced series. A series starts one delayed coroutine per repetition on this object, so
 * pending triggers stop if the object is destroyed.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using System.Collections;
using UnityEngine;


public class HapticFeedbackController : MonoBehaviour
{
    #region Variables



    #endregion

    #region Private Variables
    private IEnumerator MultipleFeedbackEnumerator;
    
 
    private int minAPIlevel = 25; 
    #endregion

    private static HapticFeedbackController _instance { get; set; }

    public static HapticFeedbackController instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(HapticFeedbackController)) as HapticFeedbackController;
            }
            return _instance;
        }
    }

    /// <summary>
    /// The first controller to wake claims the instance and survives scene changes; any later copy
    /// destroys its own GameObject.
    /// </summary>
    private void Awake()
    {

        if (!_instance)
        {
            _instance = this;
        }

        if (_instance && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
        }

    }

    public void TriggerFeedback(HapticTypes type)
    {
        MMVibrationManager.Haptic(type);
    }

    /// <summary>
    /// All coroutines start at once with staggered delays: loopTimes 3 and delay 0.2 fire at 0, 0.2
    /// and 0.4 seconds; zero or negative loopTimes starts none.
    /// </summary>
    public void TriggerFeedbackMultipleTimes(HapticTypes type, int loopTimes, float delayBetweenTriggers)
    {
        for (int i = 0; i < loopTimes; i++)
        {
            StartCoroutine(TriggerFeedbackWithDelay(type, i * delayBetweenTriggers));
        }
    }

    private IEnumerator TriggerFeedbackWithDelay(HapticTypes type, float delay)
    {
        yield return new WaitForSeconds(delay);
        TriggerFeedback(type);
    }



}
