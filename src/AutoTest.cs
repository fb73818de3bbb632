/*
 * At start, deactivates each non-null object in unactivite, then activates each in active, so an
 * object listed in both ends up active.
 */
using UnityEngine;

public class AutoTest : MonoBehaviour
{
    public GameObject[] active;
    public GameObject[] unactivite;

    private void Start()
    {
        foreach(var go in unactivite)
        {
            if(go != null)
            {
                go.SetActive(false);
            }
        }

        foreach(var go in active)
        {
            if(go != null)
            {
                go.SetActive(true);
            }
        }
    }
}
