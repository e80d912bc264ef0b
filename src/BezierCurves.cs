/*
 * Evaluates a cubic Bezier curve built from a start point, two control points and an end point, so
 * a caller can sample positions along it with a progress value from 0 to 1. MoveForward walks from
 * start to end, and MoveBack walks the same curve from end to start. Both clamp out-of-range
 * progress to an endpoint. SetStart and SetEnd move the endpoints while the control points stay
 * where they are.
 */
using UnityEngine;
using System;

public class BezierCurves
{
    private Vector3 Start;
    private Vector3 FirstControl;
    private Vector3 SecondControl;
    private Vector3 End;
    
    public BezierCurves(Vector3 Start, Vector3 FirstControl, Vector3 SecondControl, Vector3 End)
    {
        this.Start = Start;
        this.FirstControl = FirstControl;
        this.SecondControl = SecondControl;
        this.End = End;
    }
    
    /// <summary>
    /// Draws the curve as 100 cyan debug segments sampled at steps of 0.01, plus the yellow control
    /// polygon, each kept on screen for 1800 seconds.
    /// </summary>
    private void PaintBezier()
    {
        Vector3 OldPoint = this.Start;
        for (int i = 1; i < 100; i++)
        {
            Vector3 NewPoint = MoveForward((float)i / 100);
            Debug.DrawLine(OldPoint, NewPoint, Color.cyan, 1800);
            OldPoint = NewPoint;
        }
        Debug.DrawLine(OldPoint, this.End, Color.cyan, 1800);
        
        Debug.DrawLine(this.Start, this.FirstControl, Color.yellow, 1800);
        Debug.DrawLine(this.FirstControl, this.SecondControl, Color.yellow, 1800);
        Debug.DrawLine(this.SecondControl, this.End, Color.yellow, 1800);
    }

    public Vector3 MoveForward(float Progress)
    {
        if (Progress <= 0)
        {
            return this.Start;
        }
        else if (Progress >= 1)
        {
            return this.End;
        }
        else
        {
            return GetBezier(this.Start, this.FirstControl, this.SecondControl, this.End, Progress);
        }
    }

    /// <summary>
    /// Clamping is mirrored here: progress 0 returns End and 1 returns Start, because the control
    /// points are passed in reverse order below.
    /// </summary>
    public Vector3 MoveBack(float Progress)
    {
        if (Progress >= 1)
        {
            return this.Start;
        }
        else if (Progress <= 0)
        {
            return this.End;
        }
        else
        {
            return GetBezier(this.End, this.SecondControl, this.FirstControl, this.Start, Progress);
        }
    }

    public void SetStart(Vector3 startPosition)
    {
        this.Start = startPosition;
    }

    public void SetEnd(Vector3 endPosition)
    {
        this.End = endPosition;
    }
    
    /// <summary>
    /// Bernstein form of the cubic: (1-t)^3·p1 + 3t(1-t)^2·p2 + 3t^2(1-t)·p3 + t^3·p4. At t = 0.5
    /// the weights are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    private Vector3 GetBezier(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float t)
    {
        // _t1 and _t2 are t squared and cubed; _it1 and _it2 are (1-t) squared and cubed.
        float _t1 = t * t;
        float _t2 = _t1 * t;
        float _it = (1 - t);
        float _it1 = _it * _it;
        float _it2 = _it1 * _it;
        
        Vector3 Result = _it2 * p1 + 3 * t * _it1 * p2 + 3 * _t1 * _it * p3 + _t2 * p4;
        
        return Result;
    }
}
