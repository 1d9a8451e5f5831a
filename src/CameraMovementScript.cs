/*
 * Moves and rotates its object through NGUI position and rotation tweens, or at once when the
 * duration is zero or less, and plays a legacy clip named CameraFinishAnimation. The clip must
 * exist on the object's Animation component, since OnEnable sets its wrap mode without a null
 * check.
 */
using UnityEngine;

public class CameraMovementScript : MonoBehaviour 
{
	private Transform cachedTransform;
	
	private Animation animComponent;
	
	private void Awake ()
	{
		cachedTransform = transform;
		
		animComponent = animation;
	}
	private void OnEnable ()
	{
		// ClampForever holds the camera on the clip's last frame after it ends instead of snapping
		// back.
		animComponent["CameraFinishAnimation"].wrapMode = WrapMode.ClampForever;
	}
	
	private void OnDisable () {
	}
	
	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	public void MoveTo(Vector3 positionToMoveTo, float duration, UITweener.Method tweenMethod, bool shouldIgnoreTimeScale = false) {
		if(duration > 0) {
			TweenPosition tweenPosition = TweenPosition.Begin(gameObject, duration, positionToMoveTo);
			tweenPosition.method = tweenMethod;
			tweenPosition.ignoreTimeScale = shouldIgnoreTimeScale;
		}
		else {
			// An instant move first disables any running tween, which would otherwise keep writing
			// localPosition on its next update and undo the jump.
			TweenPosition tweenPosition = GetComponent<TweenPosition>();
			
			if(tweenPosition) {
				tweenPosition.enabled = false;
			}
			
			cachedTransform.localPosition = positionToMoveTo;
		}
	}
	
	public void RotateTo(Vector3 angleToRotateTo, float duration, UITweener.Method tweenMethod, bool shouldIgnoreTimeScale = false) {
		RotateTo(Quaternion.Euler(angleToRotateTo), duration, tweenMethod, shouldIgnoreTimeScale);
	}
	
	public void RotateTo(Quaternion angleToRotateTo, float duration, UITweener.Method tweenMethod, bool shouldIgnoreTimeScale = false) {
		if(duration > 0) {
			TweenRotation tweenRotation = TweenRotation.Begin(gameObject, duration, angleToRotateTo);
			tweenRotation.method = tweenMethod;
			tweenRotation.ignoreTimeScale = shouldIgnoreTimeScale;
		}
		else {
			TweenRotation tweenRotation = GetComponent<TweenRotation>();
			
			if(tweenRotation) {
				tweenRotation.enabled = false;
			}
			
			cachedTransform.localRotation = angleToRotateTo;
		}
	}
	
	public AnimationState GetFinishAnimationState()
	{
		// Callers can read this state's time and length to tell how far the finish animation has
		// played.
		return animComponent["CameraFinishAnimation"];
	}
	
	public void PlayFinishAnimation()
	{
		animComponent.Play("CameraFinishAnimation", PlayMode.StopAll);
	}
}
