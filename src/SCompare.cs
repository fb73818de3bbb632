using UnityEngine;

/// <summary>
/// Order of a grid's children (OwnUIGrid, the knapsack and card bag templates): negative when a
/// comes before b, as a Comparison of Transform.
/// </summary>
public interface SCompare
{
	int Sort(Transform a, Transform b);
}
