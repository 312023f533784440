// Stand-in for NGUI's UIGrid: lays its active children out in rows of cells.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200, cellHeight = 200;
    public int maxPerLine;
    public bool repositionNow;

    /// <summary>
    /// NGUI's UIGrid also repositions in Start; this stub waits for repositionNow or Reposition.
    /// </summary>
    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) children.Add(child);
        for (int i = 0; i < children.Count; i++)
        {
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0);
        }
    }
}
