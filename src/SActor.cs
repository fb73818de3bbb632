using UnityEngine;

/// <summary>
/// Base of every battle actor (player, card, summon). An actor is a LoadingInterFace: DynamicLoad
/// starts loading its role and sets IsDone once it is ready (SBattleActorManager polls it). ID is
/// the role id of a player actor (playerrole + ID).
/// </summary>
public class SActor : MonoBehaviour, LoadingInterFace
{
    public int ID { get; set; }

    public bool IsDone { get; set; }

    /// <summary>
    /// An actor with nothing to load is done at once.
    /// </summary>
    public virtual void DynamicLoad()
    {
        IsDone = true;
    }
}
