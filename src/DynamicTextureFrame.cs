/*
 * Plays a frame animation on a UISprite by setting its sprite name to SpritName plus a frame index
 * each time intervalTime passes. StartFrame shows frame 0 and enables the Update loop. A
 * non-looping run ends in EndFrame, which hides the sprite and destroys the parent object after
 * half a second, while EndFrameWithoutDel only hides the sprite and deactivates this object.
 */
using UnityEngine;

public class DynamicTextureFrame : MonoBehaviour
{
    public UISprite   activeSprite; 
    public float      intervalTime = 0.033f;
    private int       intFrame;
    private float     activeTime;
    public  bool      bActive    ;
    public  bool      bLoop      ;
    public  string    SpritName  ;
    public  int       MaxFrameCount;
    // Use this for initialization
    void Start()
    {
        
    }


    public void StartFrame()
    {
        activeSprite.spriteName = SpritName + "0";
        activeSprite.color      = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        bActive = true;
    }
    public void EndFrame()
    {
        activeSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        bActive = false;

        Destroy(transform.parent.gameObject, 0.5f);
    }

    public void EndFrameWithoutDel()
    {
        activeSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        bActive = false;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!bActive)
        {
            return;
        }

        activeTime += Time.deltaTime;
        if (activeTime > intervalTime)
        {
            // Wraps the index for looping: with MaxFrameCount 4, after frame 3 it becomes 4 and is
            // reset to 0 here.
            intFrame = intFrame % (MaxFrameCount);
            activeSprite.spriteName = SpritName + intFrame.ToString();
            intFrame = intFrame + 1;
            if (intFrame >= MaxFrameCount && !bLoop)
            {
                EndFrame();
            }
            activeTime = 0;
        }
    }

    public float GetEffectTime()
    {
        return intervalTime * MaxFrameCount;
    }
}
