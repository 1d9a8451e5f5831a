/*
 * Copies the followed transform's world position onto this object in LateUpdate, after all Update
 * calls; disabling clears the target, so it must be reassigned after re-enabling.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour {

    public Transform transformToFollow;
    private Transform cachedTransform;

	void Awake () {
        this.cachedTransform = this.transform;
	}
	void OnEnable () {
	    
	}
    void OnDisable () {
        this.transformToFollow = null;
	}
	void Start () {
	    
	}
	
    void Update() {
	    
	}

    void LateUpdate() {
        if(this.transformToFollow)
            this.cachedTransform.position = this.transformToFollow.position;
    }
}
