// Stand-in for FingerGestures' FingerGestures class: here it only carries the SwipeDirection enum.
public static class FingerGestures
{
	public enum SwipeDirection
	{
		None = 0,
		Right = 1 << 0,
		Left = 1 << 1,
		Up = 1 << 2,
		Down = 1 << 3,
	}
}
