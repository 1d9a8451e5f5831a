using UnityEngine;

//Animation event delegate to help call code animation events from the helicoper boss
public class HelicoperAnimationEventDelegate : MonoBehaviour
{
	public delegate void AnimationEventDelegate();
	public AnimationEventDelegate animationEvent_AttackingFront;
	public AnimationEventDelegate animationEvent_AttackingBack;
	
	private void AnimationEvent_AttackingFront()
	{
		if(animationEvent_AttackingFront != null)
		{
			animationEvent_AttackingFront();
		}
	}
	
	private void AnimationEvent_AttackingBack()
	{
		if(animationEvent_AttackingBack != null)
		{
			animationEvent_AttackingBack();
		}
	}
}
