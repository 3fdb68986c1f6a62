/*
 * Recolors a UI graphic's vertices by height, blending from bottomColor at the lowest vertex to
 * topColor at the highest; ModifyMesh pulls the vertex stream, ApplyGradient rewrites colors in
 * place, and the mesh is rebuilt from that list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32 topColor = Color.white; // 上部顏色

    [SerializeField]
    private Color32 bottomColor = Color.black; // 底部顏色

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);
        // The helper is cleared before re-adding so the recolored triangles replace the originals
        // instead of being appended.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    // 垂直渐變
    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        // An empty stream leaves the mesh as it was.
        if (vertexList.Count == 0)
        {
            return;
        }

        // Both bounds start at the first vertex, so the else-if still finds the true minimum and
        // maximum over the scanned range.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = start; i < end; ++i)
        {
            UIVertex v = vertexList[i];
            float y = v.position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = start; i < end; ++i)
        {
            UIVertex uiVertex = vertexList[i];
            // With bottomY -50 and topY 50, a vertex at y 0 gets t = 0.5, halfway between
            // bottomColor and topColor. A flat mesh takes bottomColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0 ? (uiVertex.position.y - bottomY) / uiElementHeight : 0f);
            vertexList[i] = uiVertex;
        }
    }
}
