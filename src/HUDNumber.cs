/*
 * Shows short-lived floating text labels under this object and animates them with three curves:
 * scale pops in from the moment of creation, and once an entry's stay time has passed it rises and
 * fades. Add takes a label from the mUnused pool or creates a new one. Update evaluates the curves
 * each frame, retires entries whose post-stay time exceeds the longest curve, and stacks the
 * remaining labels vertically so they do not overlap.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD Text
/// </summary>

public class HUDNumber : MonoBehaviour
{
    public UnityEngine.Font font;
    private int counter = 0;
	// Active effect style
	public UILabel.Effect effect = UILabel.Effect.Outline;

	// Color gradient, applied if the label supports it
	public Color gradientTop = Color.white;
	public Color gradientDown = new Color(0.7f, 0.7f,0.7f);

	// Time curve for XY movement, if specified
	public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));

	// Time curve for transparency, if specified
	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));

	// Time curve for size gain
	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0), new Keyframe(0.1f, 1.2f), new Keyframe(0.25f, 1f));

	// Active entries
	protected class Entry
	{
		public float time;
		public float stay;
		public float offset;

        public string val;
		public UILabel label;
        public Vector3 localpos;
	
        /// <summary>
        /// Start of the rise and fade: an entry created at 10.0 with a stay of 0.5 starts its
        /// offset and alpha curves at 10.5.
        /// </summary>
        public float movementStart { get { return time + stay; } }
	}

	List<Entry> mList = new List<Entry>();
	List<Entry> mUnused = new List<Entry>();

    Entry Create(Vector3 pos, int sizevalue, bool bApplyGradient)
	{
	
        // Reuses a pooled label. It keeps the font and effect set when it was first created, and
        // the new depth puts it in front of the widgets already under this object.
        if (mUnused.Count > 0)
		{
			Entry ent		= mUnused[0];
			mUnused.RemoveAt(0);
			ent.time		= Time.realtimeSinceStartup;
	        ent.label.depth = NGUITools.CalculateNextDepth(gameObject);
 			NGUITools.SetActive(ent.label.gameObject, true);
 			ent.offset		= 0f;
            ent.label.fontSize = sizevalue;
            ent.label.applyGradient = bApplyGradient;
            ent.label.gradientTop = gradientTop;
            ent.label.gradientBottom = gradientDown;
            ent.localpos = pos;
            ent.label.cachedTransform.localPosition = ent.localpos;
            mList.Add(ent);
			return ent;
		}
		Entry ne		= new Entry();
		ne.time			= Time.realtimeSinceStartup;
 		ne.label		= NGUITools.AddWidget<UILabel>(gameObject);
 		ne.label.name	=counter.ToString();
 		ne.label.effectStyle = effect;
        ne.label.trueTypeFont = font;
        ne.label.fontSize = sizevalue;
        ne.label.overflowMethod = UILabel.Overflow.ResizeFreely;
        ne.label.MakePixelPerfect();
        ne.localpos = pos;
        ne.label.cachedTransform.localPosition = ne.localpos;
        ne.label.cachedTransform.localScale = Vector3.one;
        mList.Add(ne);
        counter++;
		return ne;
	}

    void Delete(Entry ent)
	{
		mList.Remove(ent);
		mUnused.Add(ent);
 		NGUITools.SetActive(ent.label.gameObject, false);
	}

    public void Add(string value, Color c, float stayDuration, Vector3 pos, int sizevalue,bool bApplyGradient)
	{
		if (!enabled)
        {
            return;
        }
		float time = Time.realtimeSinceStartup;
        Entry ent = Create(pos, sizevalue, bApplyGradient);
    
	
		ent.stay = stayDuration;
		

		ent.label.color	= c;
        ent.val = value;
		ent.label.text	= value;
        
	}

	void Update ()
	{
		float time = Time.realtimeSinceStartup;

		Keyframe[] keyframes0	= offsetCurve.keys;
		Keyframe[] keyframes1	= alphaCurve.keys;
		Keyframe[] keyframes2	= scaleCurve.keys;

		float offsetMax	= keyframes0[keyframes0.Length - 1].time;
		float alphaMax	= keyframes1[keyframes1.Length - 1].time;
        float scaleMax  = keyframes2[keyframes2.Length - 1].time;

        float maxTime = Mathf.Max(scaleMax, Mathf.Max(offsetMax, alphaMax));

        int i = mList.Count;

		// Walks backwards so that Delete's removal from mList does not skip the next entry.
		while (i > 0)
		{
			Entry ent = mList[--i];
			float val = time - ent.movementStart;
            

			ent.offset = offsetCurve.Evaluate(val);
			ent.label.alpha	= alphaCurve.Evaluate(val);

            // Scale is timed from creation, not from movementStart, so the pop-in plays during the
            // stay. It is floored at 0.001 to avoid a zero scale.
            float scale = scaleCurve.Evaluate(time - ent.time) * 1;
            if (scale < 0.001f) scale = 0.001f;
            ent.label.cachedTransform.localScale = new Vector3(scale, scale, scale);

			// With the default curves maxTime is 3, so an entry is pooled 3 seconds after its stay
			// ends.
			if (val > maxTime)
			{
				
				Delete(ent);
			}
			else
			{
				ent.label.enabled = true;

			}
		}

		// Stacks labels from newest to oldest: floating never decreases, so each older label sits
		// at least as high as the one placed before it, plus that label's rounded scale.
		float floating = 0;
		int i2 = mList.Count;

		while (i2 > 0)
		{
			Entry ent = mList[--i2];

			floating = Mathf.Max(floating, ent.offset);
			 ent.label.cachedTransform.localPosition = ent.localpos + new Vector3(0, floating, 0);

			floating += Mathf.Round(ent.label.cachedTransform.localScale.y);
		}
	}
}
