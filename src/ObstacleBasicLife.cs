using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

/// <summary>
/// Basic controller for all basic life time logic such as: enable, disable
/// </summary>
public class ObstacleBasicLife : MonoBehaviour {
	private bool objectAsAnimationComponent; //wether the object as the animation component
	private Animation[] animationComponentArray; //array of the animation componenents of the obstacle, if the animation component is not active (during pool) it will not be returned
	private Behaviour[] behaviourComponentArray;
	private Renderer[] rendererComponentsArray;
	
	/// <summary>
	/// If any Animation sits under this object, the obstacle is shown and hidden by toggling
	/// components; otherwise the whole object is activated and deactivated.
	/// </summary>
	private void Awake() {
		//- search whether this object as the animation component (may not as it may just be a base pivot point for the obstacle)
		//too bad the below code does not retrieve in-active children component, but not a huge deal since it can be safely assumed as such
		//since a game object will work only if its children component is active and if its parent active all children are active too
		animationComponentArray = gameObject.GetComponentsInChildren<Animation>();
		if(animationComponentArray != null && animationComponentArray.Length > 0) {
			objectAsAnimationComponent = true;
			FillComponentArray();
		}
		else {
			objectAsAnimationComponent = false;
		}
		
	}
	
	//- PoolManager on pools, just disables it instead of destroying it
	private void OnEnable() {
		if(objectAsAnimationComponent) {
			//NOTE: this may not work because when the object is enabled, the renderer may still turned off and once it is turned off
			//playing the first frame for some reason doesn't work anymore
			foreach(Animation objectAnim in animationComponentArray) {
				// Pooled objects are re-enabled rather than recreated, so each animation is
				// rewound to its first frame before it appears.
				objectAnim.Rewind();
				if(objectAnim.clip && !objectAnim.playAutomatically) {
					// Sample only evaluates enabled states, so the clip is switched on for one
					// sample and back off, leaving the first pose without playing.
					objectAnim[objectAnim.clip.name].enabled = true;
					objectAnim.Sample(); //this is the expensive call!!! use with caution!!! only here ensures that on the very first frame the animation will look right
					objectAnim[objectAnim.clip.name].enabled = false;
				}
			}
		}
	}
	
	private void FillComponentArray() {
		rendererComponentsArray = GetComponentsInChildren<Renderer>(true);
		// The include-inactive flag also gathers disabled components, so a later enable turns them
		// all back on.
		behaviourComponentArray = GetComponentsInChildren<Behaviour>(true);
		
		List<Behaviour> newBehaviorComponentArray = new List<Behaviour>();
		foreach(Behaviour behaviorComponent in behaviourComponentArray) {
			// Animations are left out here because the animation loop below rewinds, plays and
			// stops them itself.
			if(!(behaviorComponent is Animation)) {
				newBehaviorComponentArray.Add(behaviorComponent);
			}
		}
		behaviourComponentArray = newBehaviorComponentArray.ToArray();
	}
	
	private void SetCompanentsEnabledState(bool newEnabledState) {
		foreach(Behaviour behaviorComponent in behaviourComponentArray) {
			behaviorComponent.enabled = newEnabledState;
		}
		foreach(Renderer rendererComponent in rendererComponentsArray) {
			rendererComponent.enabled = newEnabledState;
		}
		foreach(Animation animComponent in animationComponentArray) {
			if(newEnabledState) {
				animComponent.Rewind();
				if(animComponent.playAutomatically) animComponent.Play();
			}
			else {
				animComponent.Rewind(); animComponent.Stop();
			}
		}
		
		//now move the obstacle object off to the other corner so it does not accidentally hit the player when it appears again
		if(!newEnabledState) transform.position = GlobalValues.farOffCameraPosition;
	}
	
	private void enableObstacle() {
		// SetActiveRecursively fires OnEnable on this object, which rewinds the animations.
		if(!objectAsAnimationComponent) gameObject.SetActiveRecursively(true);
		else SetCompanentsEnabledState(true);
	}
	
	private void disableObstacle() {
		if(!objectAsAnimationComponent) gameObject.SetActiveRecursively(false);
		else SetCompanentsEnabledState(false);		
	}
}
