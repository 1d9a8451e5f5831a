/*
 * Applies initialAudioVolume to the global AudioListener volume once, at Start; the other
 * lifecycle callbacks are empty.
 */
using UnityEngine;

public class AudioListenerVolume : MonoBehaviour {

    public float initialAudioVolume = 1.0f;

    void Awake () {
	    
	}
	void OnEnable () {
	    
	}
    void OnDisable() {
	    
	}
	void Start () {
        AudioListener.volume = this.initialAudioVolume;
	}
	
	void Update () {
	    
	}
}
