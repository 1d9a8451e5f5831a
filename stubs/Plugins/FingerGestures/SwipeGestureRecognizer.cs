// Stand-in for FingerGestures' SwipeGestureRecognizer: follows mouse button 0 through UnityEngine.Input
// (screen pixels, y up) and raises OnSwipe with Direction, Move (end minus start) and Velocity (pixels per
// real second).
// A press starts a swipe at the mouse position. While the button is held, the swipe fires as soon as it
// has moved MinDistanceToFireBeforeFingerUp (if above 0); otherwise it fires at release if it moved at
// least MinDistance. It fires only if its direction is clear: within MaxDeviation degrees of an axis, or,
// while a priority direction is set (SetPriorityDirection, None for no priority), within twice
// MaxDeviation of that direction, which then wins. A swipe fires at most once.
// The press must be seen in an earlier frame than the release (the start is read in the press frame).
using System;
using UnityEngine;

public class SwipeGestureRecognizer : MonoBehaviour
{
	public delegate void SwipeEventHandler(SwipeGestureRecognizer source);

	public event SwipeEventHandler OnSwipe;

	public float MinDistance = 1f;
	public float MaxDeviation = 25f;
	public float MinDistanceToFireBeforeFingerUp = 0f;

	FingerGestures.SwipeDirection priorityDirection = FingerGestures.SwipeDirection.None;
	bool tracking;
	bool fired;
	Vector2 startPosition;
	float startTime;

	public FingerGestures.SwipeDirection Direction { get; private set; }
	public Vector2 Move { get; private set; }
	public float Velocity { get; private set; }

	public void SetPriorityDirection(FingerGestures.SwipeDirection direction)
	{
		priorityDirection = direction;
	}

	void Update()
	{
		Vector2 position = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			tracking = true;
			fired = false;
			startPosition = position;
			startTime = Time.realtimeSinceStartup;
			return;
		}
		if (!tracking)
		{
			return;
		}
		bool released = Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0);
		Vector2 move = position - startPosition;
		float distance = move.magnitude;
		if (!fired)
		{
			bool early = !released && MinDistanceToFireBeforeFingerUp > 0f && distance >= MinDistanceToFireBeforeFingerUp;
			bool atRelease = released && distance >= MinDistance;
			if (early || atRelease)
			{
				FingerGestures.SwipeDirection direction = Classify(move, distance);
				if (direction != FingerGestures.SwipeDirection.None)
				{
					fired = true;
					float elapsed = Time.realtimeSinceStartup - startTime;
					Direction = direction;
					Move = move;
					Velocity = elapsed > 0f ? distance / elapsed : 0f;
					if (OnSwipe != null)
					{
						OnSwipe(this);
					}
				}
			}
		}
		if (released)
		{
			tracking = false;
		}
	}

	FingerGestures.SwipeDirection Classify(Vector2 move, float distance)
	{
		if (priorityDirection != FingerGestures.SwipeDirection.None
			&& AngleTo(move, distance, priorityDirection) <= 2f * MaxDeviation)
		{
			return priorityDirection;
		}
		FingerGestures.SwipeDirection[] axes = {
			FingerGestures.SwipeDirection.Right,
			FingerGestures.SwipeDirection.Left,
			FingerGestures.SwipeDirection.Up,
			FingerGestures.SwipeDirection.Down,
		};
		foreach (FingerGestures.SwipeDirection axis in axes)
		{
			if (AngleTo(move, distance, axis) <= MaxDeviation)
			{
				return axis;
			}
		}
		return FingerGestures.SwipeDirection.None;
	}

	// Angle in degrees between the move and a direction.
	static float AngleTo(Vector2 move, float distance, FingerGestures.SwipeDirection direction)
	{
		Vector2 axis = Vector2.zero;
		switch (direction)
		{
			case FingerGestures.SwipeDirection.Right:
				axis = new Vector2(1f, 0f);
				break;
			case FingerGestures.SwipeDirection.Left:
				axis = new Vector2(-1f, 0f);
				break;
			case FingerGestures.SwipeDirection.Up:
				axis = new Vector2(0f, 1f);
				break;
			case FingerGestures.SwipeDirection.Down:
				axis = new Vector2(0f, -1f);
				break;
			default:
				return 180f;
		}
		if (distance <= 0f)
		{
			return 180f;
		}
		double cos = (move.x * axis.x + move.y * axis.y) / distance;
		return (float)(Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI);
	}
}
