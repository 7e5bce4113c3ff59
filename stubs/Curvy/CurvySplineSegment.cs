// Stand-in for Curvy splines: a control point of a spline (a child of the CurvySpline) and the user values it carries.
using UnityEngine;

public class CurvySplineSegment : MonoBehaviour
{
    public Vector3[] UserValues = new Vector3[0];
}
