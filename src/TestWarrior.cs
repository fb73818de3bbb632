/*
 * Plays a one-shot Spine attack animation when OnAttack is called, then returns to a looping
 * stand.
 */
using UnityEngine;

public class TestWarrior : MonoBehaviour {
    
    SkeletonAnimation skeletonAnimation;
	// Use this for initialization
	void Start () {
        skeletonAnimation = gameObject.GetComponent<SkeletonAnimation>();
    
	}
    void OnAttack()
    {
        if (skeletonAnimation != null)
        {
            skeletonAnimation.state.SetAnimation(0, "attack", false);

            // Queued behind the attack on the same track with no delay, so standing resumes when
            // the attack ends.
            skeletonAnimation.state.AddAnimation(0, "stand", true, 0);
        }
    }
	void OnGUI () {
	}
}
