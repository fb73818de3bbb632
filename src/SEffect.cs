/*
 * Controls one spawned visual effect. Init places it, collects the child particle systems,
 * sprites, trails, animators and any ParticleScaler, works out its lifetime, and leaves it
 * inactive until StartEffect. While it plays, Update follows the target object, and a non-looping
 * effect ends when its timer runs out. A looping effect ends only when EndEffect is called or
 * bForceFinished is set. EndEffect hides the effect, runs the callback, stops the particles and
 * destroys the object 0.1 seconds later.
 */
using UnityEngine;

public class SEffect : MonoBehaviour {
	
	public float m_fPreparation = 0.5f; 
	
	public float m_fTriggerTime;
	public GameObject EffectObject;
	
	GameObject FollowObj;
	
	ParticleSystem[] sParticleArray;   
	SpriteRenderer[] spriteRenderArray;   
	TrailRenderer[] trailRederArray;   

	ParticleScaler sCaler; 
	/// <summary>
	/// Particle scale read in Init, so SetScale always scales from this value.
	/// </summary>
	float defaultScalerate;   

	Animator[] sAnimatorArray; 

	protected bool m_bLooping;   

	protected  bool bPlaying;     
	
	protected CallBack pfunCallback;    
	
	protected CallBack pfunTrigger;    
	

	/// <summary>
	/// Seconds left for a non-looping effect, counted down in Update.
	/// </summary>
	protected float activeTimer;      

	protected bool bForceFinished;  

	private string effectname;

	public void Init(string name,  bool bloop,Vector3 pos,CallBack callback = null)   
	{   

		this.transform.position = pos;

		effectname = name; 

		m_bLooping = bloop;   
		
		sCaler = transform.gameObject.GetComponentInChildren<ParticleScaler>();

		if (sCaler != null) 
		{
			defaultScalerate = sCaler.particleScale; 
		}

		sParticleArray = transform.gameObject.GetComponentsInChildren<ParticleSystem>();   

		spriteRenderArray = transform.gameObject.GetComponentsInChildren<SpriteRenderer>();
		
		sAnimatorArray = transform.gameObject.GetComponentsInChildren<Animator>();

		trailRederArray = transform.gameObject.GetComponentsInChildren<TrailRenderer>();

		SetCallBack(callback); 
		
		// The duration is measured while the object is still active, before it is hidden below.
		activeTimer = GetEffectDurationTime(); 

		gameObject.SetActive(false); 

	}

	GameObject GetEffectObject()
	{
		// Falls back to the first child when no effect object was assigned, and keeps it for later
		// calls.
		if (EffectObject == null && transform.childCount > 0) 
		{
			EffectObject = transform.GetChild(0).gameObject; 
		}
		return EffectObject;
	}

	public void SetRenderQ(int renderQ)
	{
		// Gives each particle, sprite and trail material the same render queue, to set its draw
		// order against other transparent objects.
		if(sParticleArray!=null)
		{
			foreach (ParticleSystem particle in sParticleArray)   
			{
				particle.renderer.material.renderQueue = renderQ;
			}
		}

		if (spriteRenderArray != null) 
		{
			foreach (SpriteRenderer spriterender in spriteRenderArray) 
			{
				spriterender.material.renderQueue = renderQ;
			
			}
		}

		if (trailRederArray != null) 
		{
			foreach (TrailRenderer trail in trailRederArray) 
			{
				trail.material.renderQueue = renderQ;
			}
		}

	}

	public void SetScale(float scalerate)
	{
		if (sCaler != null) 
		{
			// Particle scale is relative to the Init value, so a default of 1 and a rate of 2 give
			// 2. The child's local position is multiplied in place on each call.
			sCaler.particleScale = defaultScalerate * scalerate; 
			GetEffectObject().transform.localPosition *= scalerate; 
		}
	}

	public void SetFollowObj(GameObject obj)
	{
		FollowObj = obj; 
	}

	public void StartEffect()   
	{   
		gameObject.SetActive(true);

		bPlaying = true;   
		
		GetEffectObject().SetActive(true);
		
		// Uses the arrays filled by Init, so Init must run before StartEffect.
		foreach (ParticleSystem particle in sParticleArray)   
		{
			particle.Play();  
		}
	} 
	
	
	public bool IsPlaying()   
	{   
		return bPlaying;   
	}     

	
	public void SetCallBack(CallBack callback)   
	{   
		pfunCallback = callback;   
	}   
	
	void Update()   
	{   
		// 濡傛灉娌℃湁鎾斁灏遍€€鍑?
		if (!bPlaying)
			return; 

		// 闅忚繘鐏垫満   
		if (FollowObj != null)   
		{   
			gameObject.transform.position = FollowObj.transform.position;   
		}
		
		// Checked before the loop test, so a forced finish also ends looping effects.
		if (bForceFinished)
		{
			EndEffect();
			return;
		}
			

		if (m_bLooping)  
		{   
			return; 
		}
		else   
		{
			// 涓存椂缂撳瓨 瑙ｅ喅鏈韩涓嶅叧闂殑鐗规晥   
			if (activeTimer > 0)   
			{   
				activeTimer -= Time.deltaTime;   
				if (activeTimer <= 0)   
				{   
					EndEffect();  
					return;   
				}   
			}
			else
			{
				// Reached when the timer was never positive, for example when Init did not run.
				// The effect then ends at once.
				Debug.LogError("do check Effect Active Time!" + gameObject.name);
				EndEffect();
				return;   
			}
		}   
	}   
	
	public void EndEffect()   
	{   
		bPlaying = false;   
		
		GetEffectObject().SetActive(false);   
		
		// The callback runs before the particles stop and before the object is queued for
		// destruction.
		if (pfunCallback != null)
			pfunCallback();    
		
		foreach (ParticleSystem particle in sParticleArray)   
		{
			particle.Stop(true);  
		}
		
		this.ClearEffect();   
	}   
	
	void ClearEffect()   
	{   
		// 鏆傛椂鍋氭劅瑙?0.1绉掓秷闄?
		GameObject.Destroy(gameObject, 0.1f);   
	}   
	
	/// <summary>   
	/// 鑾峰彇鐗规晥鎾斁鎸佺画鏃堕棿   
	/// </summary>   
	/// <returns></returns>   
	public float GetEffectDurationTime()   
	{ 
		// The duration has a floor of 0.5 seconds and becomes the longest particle duration or
		// current animation clip. For example, particles of 0.3 and 1.2 seconds give 1.2.
		float duration = 0.5f;  

		if (sParticleArray != null)
		{
			foreach (ParticleSystem particle in sParticleArray)   
			{   
				duration = Mathf.Max(particle.duration, duration);  
			}   
		}

		if (sAnimatorArray != null)
		{
			foreach (Animator animator in sAnimatorArray)
			{
				// Reads the clips playing on layer 0 of each animator.
				AnimationInfo[] anictinfor =  animator.GetCurrentAnimationClipState(0);
				foreach (AnimationInfo info in anictinfor)
				{
					duration = Mathf.Max(duration, info.clip.length);
				}
			}
		}
	

		return duration; 

	}   


	public string GetName()
	{
		return effectname; 
	}
}
