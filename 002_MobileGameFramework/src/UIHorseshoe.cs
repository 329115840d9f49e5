/*
 * Animates a spawned horseshoe like a coin but without a sprite animation: a random spread, a
 * flight to the named target offset by up to 0.25 on x, a shrink at endDelay plus 0.7 seconds, and
 * destruction at 1 plus endDelay seconds.
 */
using UnityEngine;

public class UIHorseshoe : MonoBehaviour
{
    public float spread = 0.5f;
    public float endDelay = -1;

    public string targetPosGOName = "CoinTargetPosition";

    void Start()
    {
        float endDelay = Random.Range(0.25f, 0.75f);

        if (this.endDelay != -1)
        {
            endDelay = this.endDelay;
        }

        Vector3 targetPos = GameObject.Find(targetPosGOName).transform.position;
        targetPos.x += Random.Range(-0.25f, 0.25f);

        RCTweenObject spreadMovement = new RCTweenObject(
            transform.position.x + Random.Range(-spread, spread),
            transform.position.y + Random.Range(-spread, spread),
            transform.position.z,
            0.25f,
            0f,
            RCTween.EaseType_easeOutQuad,
            false);

        RCTweenObject inMovement = new RCTweenObject(targetPos.x, targetPos.y, transform.position.z, 1f, endDelay, RCTween.EaseType_easeInOutQuad, false);

        RCTween.MoveTo(this.gameObject, inMovement);

        // A spread of 0 skips the burst tween; its speed is fixed at 0.25 here.
        if (spread != 0)
        {
            RCTween.MoveTo(this.gameObject, spreadMovement);
        }


        RCTween.ScaleOut(this.gameObject, 0.2f, endDelay + 0.7f, "linear");

        Destroy(this.gameObject, 1 + endDelay);
    }
}
