using UnityEngine;

/// <summary>
/// It just hands the events on, for when the animation event has to be on a child object
/// </summary>
public class CriticalDashAttack_AnimEvent : MonoBehaviour {

	/// <summary>
	/// parent game object that has the CriticalDashAttack component, the animation event will call the component events
	/// </summary>
	public CriticalDashAttack criticalDashAttackParent;

	private void AnimationEvent_PauseAnimUntilNextZoneHit(int zoneIndexToWait) {
		if(criticalDashAttackParent != null) {
			criticalDashAttackParent.AnimationEvent_PauseAnimUntilNextZoneHit(zoneIndexToWait);
		}
	}
	
	private void AnimationEvent_UseEnemyCameraDelta() {
		if(criticalDashAttackParent != null) {
			criticalDashAttackParent.AnimationEvent_UseEnemyCameraDelta(true);
		}
	}
	
	private void AnimationEvent_DoNotUseEnemyCameraDelta() {
		if(criticalDashAttackParent != null) {
			criticalDashAttackParent.AnimationEvent_UseEnemyCameraDelta(false);
		}
	}
}
