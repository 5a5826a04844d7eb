/*
 * Densifies a polyline: each coordinate becomes a curve keyed at time i for point i, tangents are
 * smoothed, and between consecutive points extra samples are taken so gaps shrink to about
 * segmentSize, with every input point kept.
 */
using System.Collections.Generic;
using UnityEngine;

public class LineSmoother : MonoBehaviour
{
    public static Vector3[] SmoothLine(Vector3[] inputPoints, float segmentSize)
    {
        AnimationCurve curveX = new AnimationCurve();
        AnimationCurve curveY = new AnimationCurve();
        AnimationCurve curveZ = new AnimationCurve();
        // create the key frames

        Keyframe[] keyFramesX = new Keyframe[inputPoints.Length];
        Keyframe[] keyFramesY = new Keyframe[inputPoints.Length];
        Keyframe[] keyFramesZ = new Keyframe[inputPoints.Length];

        for (int i = 0; i < inputPoints.Length; ++i)
        {
            keyFramesX[i] = new Keyframe(i, inputPoints[i].x);
            keyFramesY[i] = new Keyframe(i, inputPoints[i].y);
            keyFramesZ[i] = new Keyframe(i, inputPoints[i].z);
        }

        curveX.keys = keyFramesX;
        curveY.keys = keyFramesY;
        curveZ.keys = keyFramesZ;

        // Tangents are smoothed per key so the evaluated curve runs through each point with
        // matching in and out slopes.
        for (int i = 0; i < inputPoints.Length; ++i)
        {
            curveX.SmoothTangents(i, 0f);
            curveY.SmoothTangents(i, 0f);
            curveZ.SmoothTangents(i, 0f);
        }
        // calculate the number of steps

        List<Vector3> ouputPoints = new List<Vector3>();

        for (int i = 0; i < inputPoints.Length; ++i)
        {
            ouputPoints.Add(inputPoints[i]);

            if (i + 1 < inputPoints.Length)
            {
                float distance = Vector3.Distance(inputPoints[i], inputPoints[i + 1]);

                // Truncation means steps-1 points are added: distance 1 with segmentSize 0.25
                // gives steps 4 and samples at i+0.25, i+0.5, i+0.75; a gap shorter than twice
                // segmentSize adds none.
                int steps = (int)(distance / segmentSize);

                for (int j = 1; j < steps; ++j)
                {
                    float time = (float)j / (float)steps + i;

                    Vector3 newPoint = new Vector3(curveX.Evaluate(time), curveY.Evaluate(time), curveZ.Evaluate(time));
                    ouputPoints.Add(newPoint);
                }
            }
        }
        // returns the origin input point plus the interpolated points

        return ouputPoints.ToArray();
    }
}
