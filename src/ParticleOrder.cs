/*
 * On Start, sets every child Renderer's sorting order one above the assigned canvas; without a
 * canvas, nothing changes.
 */
using UnityEngine;

/// <summary> 设置图层排序 </summary>
public class ParticleOrder : MonoBehaviour
{
    public Canvas canvas;

    void Start()
    {
        if (canvas)
        {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                r.sortingOrder = canvas.sortingOrder + 1;
            }
        }
    }
}
