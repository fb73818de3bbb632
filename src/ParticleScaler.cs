using UnityEngine;

/// <summary>
/// Size of the particle effects under this object. Setting it multiplies the start size and start
/// speed of every particle system below (inactive ones too, as effects are scaled before they
/// start) by new scale / old scale, so the effect keeps its look at another size.
/// </summary>
public class ParticleScaler : MonoBehaviour
{
	[SerializeField]
	private float scale = 1f;

	public float particleScale
	{
		get
		{
			return scale;
		}
		set
		{
			if (value == scale)
			{
				return;
			}
			float rate = value / scale;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
			{
				ps.startSize *= rate;
				ps.startSpeed *= rate;
			}
			scale = value;
		}
	}
}
