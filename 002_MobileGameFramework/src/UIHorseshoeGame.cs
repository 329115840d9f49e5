/*
 * Animates a horseshoe that flies to a named target over 1.5 seconds and then fades; it can play a
 * clank before the object destroys itself.
 */
using UnityEngine;

public class UIHorseshoeGame : MonoBehaviour
{
    public float spread = 0.5f;
    public float endDelay = -1;
    public string targetPosGOName = "CoinTargetPosition";

    public bool playClankSound = true;

    void Start()
    {
        // A field value of -1 selects a random delay between 0.25 and 0.75 seconds.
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

        RCTweenObject inMovement = new RCTweenObject(targetPos.x, targetPos.y, transform.position.z, 1.5f, endDelay, RCTween.EaseType_easeInBack, false);

        RCTween.MoveTo(this.gameObject, inMovement);

        if (spread != 0)
        {
            RCTween.MoveTo(this.gameObject, spreadMovement);
        }


        // With endDelay 0.5 the fade starts at 1.8 seconds, the clank plays 0.25 later at 2.05,
        // and the object is destroyed at 2.75.
        RCTween.FadeOut(this.gameObject, 0.25f, endDelay + 1.3f, "linear", 0f);

        if (playClankSound)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_horseshoe_clank, endDelay + 1.3f + 0.25f);
        }

        Destroy(this.gameObject, 2 + endDelay + 0.25f);
    }
}
