using UnityEngine;

/// <summary>
/// Flash over a player's head when the player is hit: shown at full alpha, it fades out in the
/// 0.3 s that SBattlePlayerUIView.DoHeadEffect waits.
/// </summary>
public class HeadHitEffect : MonoBehaviour
{
    public void DoEffect()
    {
        gameObject.SetActive(true);
        TweenAlpha ta = TweenAlpha.Begin(gameObject, 0.3f, 0f);
        ta.from = 1;
    }
}
