/*
 * Restarts the Animator's current layer-0 state at a normalized time: the offset capped at 1, or a
 * random 0–1 value when the offset is negative.
 */
using UnityEngine;

public class AnimationOffset : MonoBehaviour
{
    public float offset = -1;

    void Start()
    {
        offset = (offset < 0) ? Random.Range(0.0f, 1.0f) : offset;
        offset = Mathf.Min(1, offset);
        Animator animator = GetComponent<Animator>();
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        animator.Play(state.fullPathHash, -1, offset);
    }

}
