using UnityEngine;

public class EnemyAnimationPlayer : MonoBehaviour 
{
	//If this enemy container has a specific mesh animation for corresponding attacks, this value is assigned via inspector
	public Transform boneTransformTargetForHatAttack = null;
}
