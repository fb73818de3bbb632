using UnityEngine;

/// <summary>
/// Creates each battle actor on a new GameObject of its own, named after the type until InitData
/// renames it; the player actor then takes its cards and summons as children.
/// </summary>
public static class SActorFactory
{
    public static T CreateActor<T>() where T : SActor
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
