/*
 * Forwards NGUI drag and press events on this object to dragLayerMove, which does all the moving.
 */
using UnityEngine;

public class DragLayerStart : MonoBehaviour {
    public DragLayerMove dragLayerMove;


    void Start()
    {

    }

    void OnDrag(Vector2 delta)
    {

        dragLayerMove.Drag();
    }

    void OnPress(bool bPress)
    {
		
		dragLayerMove.Press(bPress);
    }

    // Update is called once per frame
    void Update()
    {
    }


}
