// Stand-in for the spline package's BaseSpline: only its SplineWrapMode enum is used.
public static class BaseSpline
{
	public enum SplineWrapMode
	{
		Once,
		Loop,
		PingPong,
		Repeat,
	}
}
