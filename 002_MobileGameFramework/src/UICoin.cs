/*
 * Animates a spawned coin: a short burst away from its spawn point, a flight to a named target
 * object, a shrink, and then self-destruction.
 */
using UnityEngine;

public class UICoin : MonoBehaviour
{
    public float spread = 0.5f;
    public float endDelay = -1;
    public float spreadSpeed = 0.25f;

    public string targetPosGOName = "CoinTargetPosition";

    void Start()
    {
        // A random start point in the clip keeps many coins from animating in step.
        GetComponent<Animator>().Play("CoinAnimation", -1, Random.Range(0f, 1f));

        // The local endDelay hides the field; a field value of -1 selects a random delay between
        // 0.25 and 0.75 seconds.
        float endDelay = Random.Range(0.25f, 0.75f);

        if(this.endDelay != -1)
        {
            endDelay = this.endDelay;
        }

        // An empty target name skips the flight.
        if(targetPosGOName != string.Empty)
        {
            Vector3 targetPos = GameObject.Find(targetPosGOName).transform.position;
            targetPos.x += Random.Range(-0.25f, 0.25f);

            RCTweenObject inMovement = new RCTweenObject(targetPos.x, targetPos.y, transform.position.z, 1f, endDelay, RCTween.EaseType_easeInOutQuad, false);

            RCTween.MoveTo(this.gameObject, inMovement);
        }

        RCTweenObject spreadMovement = new RCTweenObject(
            transform.position.x + Random.Range(-spread, spread), 
            transform.position.y + Random.Range(-spread, spread),
            transform.position.z, 
            spreadSpeed, 
            0f, 
            RCTween.EaseType_easeOutQuad,
            false);

        if (spread != 0)
        {
            RCTween.MoveTo(this.gameObject, spreadMovement);
        }
        

        // With endDelay 0.5 the shrink is scheduled at 1.3 seconds and the object is destroyed at
        // 1.5 seconds.
        RCTween.ScaleOut(this.gameObject, 0.2f, endDelay + 0.8f, "linear");

        Destroy(this.gameObject, 1 + endDelay);
    }
}
