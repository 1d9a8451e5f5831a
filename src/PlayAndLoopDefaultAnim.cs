/*
 * Each time this is enabled, sets the attached Animation's default clip to loop and plays it; does
 * nothing if the component or clip is missing.
 */
using UnityEngine;

public class PlayAndLoopDefaultAnim : MonoBehaviour {

	void Awake () {
	
	}
	
	void OnEnable () {
	    if(this.animation && this.animation.clip) {
	        this.animation.clip.wrapMode = WrapMode.Loop;
            this.animation.Play(this.animation.clip.name);
        }
	}
    void OnDisable () {
	
	}
	void Start () {
	
	}
	
	void Update () {
	
	}
}
