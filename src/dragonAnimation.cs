using UnityEngine;

public class dragonAnimation : MonoBehaviour {

private SkeletonAnimation animation;

// Use this for initialization
void Start () {
animation = GetComponent<SkeletonAnimation>();
// Queues looping "flying" on track 0; starts at once when the track is empty.
animation.state.AddAnimation(0, "flying", true,0);
}

// Update is called once per frame
void Update () {



}


}
