using UnityEngine;

/// <summary>
/// Sits on a hand card's icon and passes NGUI's touch messages on to the card view: the press (a
/// release without a drag is a click), the drag start, each move and the drop.
/// </summary>
public class SBattleCardDragItem : MonoBehaviour
{
    private SCardActorView cardView;
    private UIRoot root;

    public void InitCardView(SCardActorView view)
    {
        cardView = view;
    }

    /// <summary>
    /// How far the touch has moved since its press, so the card catches up with it when the drag
    /// starts (NGUI sends OnDragStart only after the touch has moved a little).
    /// </summary>
    public Vector3 GetPressDelta()
    {
        return ToUI(UICamera.currentTouch.totalDelta);
    }

    // Screen pixels to units of the scaled UI root, as SBattleBGView does.
    Vector3 ToUI(Vector2 delta)
    {
        if (root == null)
        {
            root = NGUITools.FindInParents<UIRoot>(gameObject);
        }
        return root != null ? delta * root.pixelSizeAdjustment : delta;
    }

    void OnPress(bool isPressed)
    {
        cardView.OnDragPress(isPressed);
    }

    void OnDragStart()
    {
        cardView.OnDragStart();
    }

    void OnDrag(Vector2 delta)
    {
        cardView.OnDragMove(ToUI(delta));
    }

    void OnDragEnd()
    {
        cardView.OnDragEnd();
    }
}
