/*
 * Recolors each vertex of a UI Text mesh by its height, from bottomColor at the lowest vertex to
 * topColor at the highest, passing through their halfway color at the fraction given by center.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextGradient"), RequireComponent(typeof(Text))]
public class UICustomTextGradient : BaseMeshEffect {
    public override void ModifyMesh(VertexHelper vh) {
        if (!IsActive()) return;
        int count = vh.currentVertCount;
        if (count == 0) return;

        List<UIVertex> vertexList = new List<UIVertex>();
        for (int i = 0; i < count; i++) {
            UIVertex vertex = new UIVertex();
            vh.PopulateUIVertex(ref vertex, i);
            vertexList.Add(vertex);
        }

        float highestY = vertexList[0].position.y;
        float lowestY = vertexList[0].position.y;
        for (int i = 1; i < count; i++) {
            float y = vertexList[i].position.y;
            if (y > highestY) {
                highestY = y;
            } else if (y < lowestY) {
                lowestY = y;
            }
        }
        float offsetY = highestY - lowestY;

        for (int i = 0; i < count; i++) {
            UIVertex vertex = vertexList[i];
            // The height is normalized to 0..1: with lowest y 0 and highest 20, a vertex at y 5
            // gets 0.25.
            vertex.color = CenterColor(bottomColor, topColor, (vertex.position.y - lowestY) / offsetY);
            vh.SetUIVertex(vertex, i);
        }
    }

    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;

    private Color32 CenterColor(Color32 bc, Color32 tc, float time) {
        // A center of exactly 0 or 1 paints every vertex in one end color.
        if (center == 0) return bc;
        if (center == 1) return tc;

        // The middle color is always the even mix of the two ends, and center only moves where
        // along the height it sits; for example center 0.5 and a height of 0.25 give Lerp(bottom,
        // middle, 0.5).
        Color32 centerColor = Color32.Lerp(bottomColor, topColor, 0.5f);
        Color32 color;
        if (time < center) {
            color = Color32.Lerp(bottomColor, centerColor, time / center);
        } else {
            color = Color32.Lerp(centerColor, topColor, (time - center) / (1 - center));
        }

        return color;
    }

    [Range(0, 1)]
    public float center = 0.5f;
}
