/*
 * Receives animation events by method name from the enemy's clips and forwards each one to the
 * gesture manager, either to hint a priority swipe direction for the event's integer duration or
 * to cancel that hint.
 */
using UnityEngine;

public class EnemyBasicAnimationEvents : MonoBehaviour 
{
	private void Start() {
		
	}
	
	private void Update() {
		
	}
	
	/// <summary>
	/// The int parameter comes from the animation event's integer field.
	/// </summary>
	private void AnimationEvent_SwipeUpHint(int duration)
	{		
		GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Up, duration);
	}
	
	private void AnimationEvent_SwipeDownHint(int duration)
	{		
		GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Down, duration);
	}
	
	private void AnimationEvent_SwipeLeftHint(int duration)
	{		
		GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Left, duration);
	}
	
	private void AnimationEvent_SwipeRightHint(int duration)
	{		
		GlobalPointer.gestureManager.HintSwipePriorityDirection(FingerGestures.SwipeDirection.Right, duration);
	}
	
	private void AnimationEvent_CancelSwipeHint()
	{		
		GlobalPointer.gestureManager.CancelHintSwipePriorityDirection();
	}
}
