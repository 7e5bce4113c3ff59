// Stand-in for Curvy splines: how a movement along the spline treats its ends.
public enum CurvyClamping
{
    Clamp,
}
