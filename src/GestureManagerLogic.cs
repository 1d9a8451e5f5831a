using UnityEngine;

public class GestureManagerLogic : MonoBehaviour
{
	public delegate void OnSwipeDetected(FingerGestures.SwipeDirection overallSwipeDirection, Vector2 swipe2DVector, float swipeVelocity);
	public OnSwipeDetected onSwipeDetected;

	SwipeGestureRecognizer swipeGestureRecognizer;
	FingerGestures.SwipeDirection initialSwipePriorityDirection;

	public float screenWitdhUsedForDistance = 960;
	public float initialMinDistanceToFireBeforeFingerUp = 10f;

	void Awake()
	{
		GlobalPointer.gestureManager = this;
		swipeGestureRecognizer = GetComponent<SwipeGestureRecognizer>();
	}

	void OnEnable()
	{
		swipeGestureRecognizer.OnSwipe += OnSwipe;
	}

	void OnDisable()
	{
		swipeGestureRecognizer.OnSwipe -= OnSwipe;
	}

	void Start()
	{
		ResetSwipePriorityDirection();
		ResetMinDistanceToFireBeforeFingerUp();
	}

	void Update ()
	{

	}

	public void HintSwipePriorityDirection(FingerGestures.SwipeDirection hintDirection, float durationOfHint = 2f)
	{
		// Cancel any previous invoked calls using reset
		if (IsInvoking("ResetSwipePriorityDirection"))
		{
			CancelInvoke("ResetSwipePriorityDirection");
		}

		// A zero or negative duration would reset the hint right away, so it is replaced with 1
		// second.
		if (durationOfHint <= 0f)
		{
			Debug.LogError("Invalid value (" + durationOfHint + ") for duration of swipe direction hint");
			durationOfHint = 1f;
		}

		// Set the hint direction
		SetSwipePriorityDirection(hintDirection);

		// Invoke the reset to eliminate the hint and get back the original direction
		Invoke("ResetSwipePriorityDirection", durationOfHint);
	}

	public void CancelHintSwipePriorityDirection()
	{
		// Cancel any previous invoked calls using reset
		if (IsInvoking("ResetSwipePriorityDirection"))
		{
			CancelInvoke("ResetSwipePriorityDirection");
		}

		ResetSwipePriorityDirection();
	}

	public void ResetMinDistanceToFireBeforeFingerUp()
	{
		SetMinDistanceToFireBeforeFingerUp(initialMinDistanceToFireBeforeFingerUp);
	}

	public void SetMinDistanceToFireBeforeFingerUp(float distance)
	{
		// Calculate the resolution factor
		float resolutionFactor = (float)Screen.width / screenWitdhUsedForDistance;

		// Change the minimum distance to apply the new distance but with the resolution factor
		swipeGestureRecognizer.MinDistanceToFireBeforeFingerUp = distance * resolutionFactor;
	}

	void ResetSwipePriorityDirection()
	{
		// This goes through GlobalPointer, which Awake sets to this instance. A second
		// GestureManagerLogic would send the reset to the last one registered.
		GlobalPointer.gestureManager.SetSwipePriorityDirection(initialSwipePriorityDirection);
	}

	void SetSwipePriorityDirection(FingerGestures.SwipeDirection dir)
	{
		if (swipeGestureRecognizer)
		{
			swipeGestureRecognizer.SetPriorityDirection(dir);
		}
	}

	/// <summary>
	/// Callbacks are registered only while this component is enabled, so disabling the gesture
	/// object stops swipe events.
	/// </summary>
	void OnSwipe(SwipeGestureRecognizer source)
	{
		if (onSwipeDetected != null)
		{
			onSwipeDetected(source.Direction, source.Move, source.Velocity);
		}
	}
}
