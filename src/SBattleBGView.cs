/*
 * Turns touches on the battle background into points in the background's own local space and sends
 * them to the battle controller. A press and release with no drag in between becomes a grid click
 * at the press point. A drag instead looks up the actor under the press point and, for a card
 * actor, moves its card view. OnPress stores lastPressPoint, OnDragStart sets bHaveDraged, and the
 * release reads both, so the flag must be set before the release arrives. OnDragCard and
 * OnReleaseCard use the same ray-onto-plane projection for card drags that start elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class SBattleBGView : MonoBehaviour
{
    /// <summary>
    /// Fetched from the same GameObject in Init; Init must run before anything reads it.
    /// </summary>
    private UITexture bgTex;
    /// <summary>
    /// Set at drag start and cleared on release; while false, a release counts as a click.
    /// </summary>
    private bool bHaveDraged = false;
    private int newTexCount = 0;
    /// <summary>
    /// Filled lazily by cachedCamera.
    /// </summary>
    protected Camera mCam;
    /// <summary>
    /// Filled lazily by cachedTransform.
    /// </summary>
    protected Transform mTrans;
    private UIRoot mRoot;
    private List<GameObject> newTexList = new List<GameObject>();

    /// <summary>
    /// Actor picked at drag start from lastPressPoint; stays null if none was found or if its
    /// prepare index is above 1000.
    /// </summary>
    private SBattleActor currentDragActor;
    /// <summary>
    /// -1 means no AutoResize scale has been found yet; once positive it is reused and never
    /// searched again.
    /// </summary>
    private float fixedDelta = -1f;
    /// <summary>
    /// Local-space hit point of the last press; a press whose ray misses the plane leaves the
    /// previous value here.
    /// </summary>
    private Vector3 lastPressPoint = Vector3.zero;

    public SBattleBGView()
    {

    }
    private void Start()
    {

    }
    /// <summary>
    /// bgName is not read; only the UITexture on this object is fetched.
    /// </summary>
    public void Init(string bgName)
    {
        bgTex = gameObject.GetComponent<UITexture>();
    }

    public void SetActive(bool bactive)
    {
        gameObject.SetActive(bactive);
    }

    public Camera cachedCamera
    {
        get
        {
            if (mCam == null)
            {
                // Looks up the camera that renders this object's layer, so input rays use the same
                // camera that draws the background.
                mCam = NGUITools.FindCameraForLayer(gameObject.layer);
            }
            return mCam;
        }
    }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>
    /// Returns the x scale of the nearest AutoResize ancestor and caches it. If there is no such
    /// ancestor, -1 is returned and the search runs again on the next call.
    /// </summary>
    public float GetFixedDelta()
    {
        if (fixedDelta > 0)
        {
            return fixedDelta;
        }
        AutoResize autoresize = NGUITools.FindInParents<AutoResize>(gameObject);
        if (autoresize != null)
        {
            fixedDelta = autoresize.transform.localScale.x;
        }
        return fixedDelta;
    }

    /// <summary>
    /// NGUI press callback. Pressing records where the touch hit the background; releasing fires a
    /// grid click unless a drag happened since the press.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (!enabled)
        {
            return;
        }
        if (isPressed)
        {
            Transform trans = cachedTransform;
            // Plane through the background's position with its normal along the transform's back
            // vector, i.e. the background's own surface.
            Plane _cachedPlane = new Plane(trans.rotation * Vector3.back, trans.position);
            float dist;
            Ray ray = cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            // The ray is parallel to the plane or the plane lies behind the camera, so no point is
            // recorded.
            if (!_cachedPlane.Raycast(ray, out dist))
            {
                return;
            }
            // Stored in local space so the controller's grid lookups do not depend on where the
            // background sits in the world.
            lastPressPoint = trans.InverseTransformPoint(ray.GetPoint(dist));
        }

        else
        {
            if (!bHaveDraged)
            {
                Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_GridClick(lastPressPoint);
            }
            // Reset on every release so the next press starts out as a possible click.
            bHaveDraged = false;
        }


    }

    private void OnDragStart()
    {

        // Root is found again on each drag; OnDrag needs its pixelSizeAdjustment.
        mRoot = NGUITools.FindInParents<UIRoot>(cachedTransform);
        bHaveDraged = true;


        currentDragActor = Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_GetDragActorInBG(lastPressPoint);

        if (currentDragActor != null)
        {
            // Actors whose prepare index is above 1000 are not draggable from the background.
            if (currentDragActor.GetPrepareIndex() > 1000)
            {
                currentDragActor = null;
            }
        }

        // Exact type match, so subclasses of SCardActor are not dragged here.
        if (currentDragActor != null && currentDragActor.GetType() == typeof(SCardActor))
        {
            
            SCardActor card = currentDragActor as SCardActor;
            card.GetCardView().OnDragStart();
        }

    }

    private void OnDrag(Vector2 delta)
    {
        
        if (currentDragActor != null && currentDragActor.GetType() == typeof(SCardActor))
        {
            
            SCardActor card = currentDragActor as SCardActor;
            // Converts screen pixels to UI units and removes the AutoResize scale. Example: delta
            // (10,0), pixelSizeAdjustment 2, scale 0.5 gives (40,0).
            card.GetCardView().OnDragMove(delta*mRoot.pixelSizeAdjustment/GetFixedDelta());
        }

    }

    private void OnDragEnd()
    {
        if (currentDragActor != null && currentDragActor.GetType() == typeof(SCardActor))
        {
            
            SCardActor card = currentDragActor as SCardActor;

            // The card view is hidden before its own OnDragEnd runs.
            card.GetCardView().gameObject.SetActive(false);
            card.GetCardView().OnDragEnd();
        }
    }


    /// <summary>
    /// Projects the current touch onto the background the same way OnPress does and asks the
    /// controller to prepare a drag of actorID there. If the ray misses, only an error is logged.
    /// </summary>
    public void OnDragCard(string actorID)
    {
        Transform trans = cachedTransform;
        Plane _cachedPlane = new Plane(trans.rotation * Vector3.back, trans.position);
        float dist;
        Ray ray = cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        if (!_cachedPlane.Raycast(ray, out dist))
        {
            Debug.LogError("NONE!!!!!!!!!!!!!!!!!!");

            return;
        }
        Vector3 hadlePos = trans.InverseTransformPoint(ray.GetPoint(dist));
        Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_PrepareDrag(hadlePos, actorID);
    }

    /// <summary>
    /// Projects the current touch and returns the controller's answer for dropping actorID there.
    /// If the ray misses the plane, it returns false without calling the controller.
    /// </summary>
    public bool OnReleaseCard(string actorID)
    {
        Transform trans = cachedTransform;
        Plane _cachedPlane = new Plane(trans.rotation * Vector3.back, trans.position);
        float dist;
        Ray ray = cachedCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        if (!_cachedPlane.Raycast(ray, out dist))
        {
            Debug.LogError("can not !!!!!!!!!!!!!");
            return false;
        }
        Vector3 hadlePos = trans.InverseTransformPoint(ray.GetPoint(dist));
        return Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_DragRelease(hadlePos, actorID);
    }

}
