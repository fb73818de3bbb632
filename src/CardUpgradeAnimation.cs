/*
 * Plays the upgrade effect. StartAnimation moves the first child of each of three material slots
 * under the matching "plane N" of equipGO and destroys it after 0.5 s. It spawns a copy of
 * effectGO and shows equipGO, then Delay removes the copy and hides equipGO 1.5 s later. It also
 * restarts the flash tween with flashAlphaCurve. equipTs needs at least three entries.
 */
using UnityEngine;
using System.Collections;

public class CardUpgradeAnimation : MonoBehaviour 
{
	#region public fields

	public Transform[] equipTs;//合成材料
	
	public TweenAlpha flash;//强化特效

	public Transform destinationT;//强化结束目的点

	public GameObject effectGO;

	public GameObject equipGO;

	public AnimationCurve flashAlphaCurve;

	#endregion

	public void StartAnimation()
	{
		for(int i=0;i<3;i++)
		{
			if(equipTs[i]!=null && equipTs[i].childCount>0)
			{
				Transform it=equipTs[i].GetChild(0);
				
				if(it!=null)
				{
					it.parent=UTTools.DeepChildSearch(equipGO.transform,"plane "+(i+1));
					
					GameObject.Destroy(it.gameObject,0.5f);
				}
			}
		}
		
		
		GameObject eff=Instantiate(effectGO) as GameObject;
		
		eff.transform.parent=null;
		eff.transform.position=effectGO.transform.position;
		eff.SetActive(true);

        ParticleSystem[] particleSyss = eff.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particleSys in particleSyss)
        {
            particleSys.renderer.material.renderQueue = 8000;
        }

        equipGO.SetActive(true);
		StartCoroutine(Delay(()=>{
			
			Destroy(eff);
			equipGO.SetActive(false);
		}));
		
		
		
		flash.animationCurve=flashAlphaCurve;
		
		flash.ResetToBeginning();
		flash.PlayForward();
	}

	private IEnumerator Delay(CallBack cb)
	{
		yield return new WaitForSeconds(1.5f);
		
		if(cb!=null)
			cb();
	}


}
