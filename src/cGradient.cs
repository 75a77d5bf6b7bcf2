/*
 * Colours a UI graphic with a vertical gradient. One pass finds the lowest and highest vertex y,
 * then a second pass blends each vertex from bottomColor at the bottom to topColor at the top. For
 * example, with y from 0 to 100, a vertex at 25 gets a blend of 0.25.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class cGradient : BaseVertexEffect
{
    [SerializeField]
    private Color32 topColor = Color.white;

    [SerializeField]
    private Color32 bottomColor = Color.black;

    public override void ModifyVertices(List<UIVertex> vertexList)
    {
        if (!IsActive() || vertexList.Count == 0)
        {
            return;
        }

        var count = vertexList.Count;

        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;

        for (int i = 1; i < count; i++)
        {
            float y = vertexList[i].position.y;
            // An else-if is enough here, because both bounds start at the first vertex, so a y
            // above topY can't also be below bottomY.
            if (y > topY)
            {
                topY = y;
            }
            else if ( y < bottomY)
            {
                bottomY = y;
            }
        }

        float uiElementHeight = topY - bottomY;

        for (int i = 0; i < count; i++)
        {
            UIVertex vertex = vertexList[i];
            // When the height is zero, every vertex gets bottomColor.
            vertex.color = Color32.Lerp(bottomColor, topColor, uiElementHeight > 0f ? (vertex.position.y - bottomY) / uiElementHeight : 0f);
            vertexList[i] = vertex;
        }
    }
}
