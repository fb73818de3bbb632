/*
 * Shows or hides a full-screen black overlay sprite. While it is visible, its panel is pinned to a
 * fixed starting render queue, and hiding it returns the panel to automatic ordering. Init must
 * run first, because it finds the sprite and the panel.
 */
using UnityEngine;

public class SBattleMeshView : MonoBehaviour
{
    UISprite showMesh;
    UITexture speedMesh;
    UIPanel meshPanel;

    public void Init()
    {
        showMesh = UTTools.DeepChildSearch(transform, "ShowMesh").GetComponent<UISprite>();
        if (showMesh != null)
        {
            // Sized to twice the screen in each direction, e.g. 1280×720 becomes 2560×1440.
            showMesh.height = Screen.height * 2;
            showMesh.width = Screen.width * 2;
        }
        showMesh.gameObject.SetActive(false);
        meshPanel = gameObject.GetComponent<UIPanel>();
    }

    public void ShowBlackMesh(bool bactive)
    {
        showMesh.gameObject.SetActive(bactive);
        if (bactive)
        {
            meshPanel.renderQueue = UIPanel.RenderQueue.StartAt;
            meshPanel.startingRenderQueue = 3900;
        }
        else
        {
            meshPanel.renderQueue = UIPanel.RenderQueue.Automatic;
        }
    }

    public UIPanel GetMeshPanel()
    {
        return meshPanel;
    }
}
