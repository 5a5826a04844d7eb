/*
 * Draws a smoothed curve through the current positions of a list of transforms.
 * PrepareCurveLineRenderer sizes the point buffer and sets the widths. UpdateCurvedLineRenderer
 * prepares again whenever the list's count changes, copies positions, smooths them with
 * LineSmoother and writes the result into the LineRenderer.
 */
using System.Collections.Generic;
using UnityEngine;

public class TangleTangle : CachedMonoBehaviour
{
    public List<Transform> tfmCurvedLineList = new List<Transform>();
    public LineRenderer lineRenderer;
    public float lineWidth = 0.1f;
    public int segmentCount = 16;

    private Vector3[] __pointArray = new Vector3[0];

    private float SegmentSize
    {
        // The straight distance from the first point to the last, floored at 0.0001, is split into
        // segmentCount pieces. For example, points 3.2 units apart with 16 segments give 0.2.
        get { return Mathf.Max(Vector3.Distance(__pointArray[0], __pointArray[__pointArray.Length - 1]), 0.0001f) / segmentCount; }
    }

    public void PrepareCurveLineRenderer()
    {
        __pointArray = new Vector3[tfmCurvedLineList.Count];
        lineRenderer.startWidth = lineWidth;
        lineRenderer.endWidth = lineWidth;
        // The line stays empty until the next update writes positions.
        lineRenderer.positionCount = 0;
    }

    public void UpdateCurvedLineRenderer()
    {
        if (__pointArray.Length != tfmCurvedLineList.Count)
        {
            PrepareCurveLineRenderer();
        }

        for (int i = 0; i < __pointArray.Length; ++i)
        {
            __pointArray[i] = tfmCurvedLineList[i].position;
        }

        Vector3[] smoothed = LineSmoother.SmoothLine(__pointArray, SegmentSize);
        lineRenderer.positionCount = smoothed.Length;
        for (int i = 0; i < smoothed.Length; ++i)
        {
            lineRenderer.SetPosition(i, smoothed[i]);
        }
    }
}
