// Stand-in for Curvy splines: a Catmull-Rom spline through its child control points; TF runs from 0 to 1 over the segments.
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
    public bool IsInitialized
    {
        // True here as soon as there are two child points; in Curvy this reports whether the
        // spline has finished its own initialization.
        get { return transform.childCount > 1; }
    }

    public Vector3 Interpolate(float tf)
    {
        float t;
        int i = Segment(tf, out t);
        Vector3 p0 = Point(i - 1), p1 = Point(i), p2 = Point(i + 1), p3 = Point(i + 2);
        return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (t * t)
                       + (3f * p1 - p0 - 3f * p2 + p3) * (t * t * t));
    }

    public Vector3 InterpolateUserValue(float tf, int index)
    {
        float t;
        int i = Segment(tf, out t);
        Vector3 a = UserValue(i, index);
        return a + (UserValue(i + 1, index) - a) * t;
    }

    public float GetNearestPointTF(Vector3 p)
    {
        int steps = 20 * (transform.childCount - 1);
        float best = 0f, bestDistance = float.MaxValue;
        for (int s = 0; s <= steps; s++)
        {
            float d = (Interpolate((float)s / steps) - p).sqrMagnitude;
            if (d < bestDistance)
            {
                bestDistance = d;
                best = (float)s / steps;
            }
        }
        return best;
    }

    // Moves tf by a distance along the curve, in steps of at most stepSize; Clamp stops at the ends.
    public Vector3 MoveBy(ref float tf, ref int direction, float distance, CurvyClamping clamping, float stepSize)
    {
        float left = Mathf.Abs(distance);
        int dir = distance < 0 ? -direction : direction;
        while (left > 0f && (dir > 0 ? tf < 1f : tf > 0f))
        {
            float step = Mathf.Min(left, stepSize);
            float probe = 0.001f / (transform.childCount - 1);
            float lo = Mathf.Clamp01(tf - probe), hi = Mathf.Clamp01(tf + probe);
            float speed = (Interpolate(hi) - Interpolate(lo)).magnitude / (hi - lo);
            if (speed <= 0f)
                break;
            tf = Mathf.Clamp01(tf + dir * step / speed);
            left -= step;
        }
        return Interpolate(tf);
    }

    int Segment(float tf, out float t)
    {
        int segments = transform.childCount - 1;
        float f = Mathf.Clamp01(tf) * segments;
        int i = Mathf.Min((int)f, segments - 1);
        t = f - i;
        return i;
    }

    Vector3 Point(int i)
    {
        return transform.GetChild(Mathf.Clamp(i, 0, transform.childCount - 1)).position;
    }

    Vector3 UserValue(int i, int index)
    {
        CurvySplineSegment cp = transform.GetChild(i).GetComponent<CurvySplineSegment>();
        return cp != null && index < cp.UserValues.Length ? cp.UserValues[index] : Vector3.zero;
    }
}
