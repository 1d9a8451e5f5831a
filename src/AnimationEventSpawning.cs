using UnityEngine;

/// <summary>
/// Receivers for animation events: playing a sound or creating an object from an event's argument.
/// </summary>
public class AnimationEventSpawning : MonoBehaviour
{
	void Awake()
	{
	}

	void OnEnable()
	{	
	}
	
	void OnDisable()
	{
	}

	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// SFX
    private void AnimationEvent_SpawnSFX(Object audioClipObject)
    { 
        // An argument that is not an AudioClip is ignored.
        AudioClip audioClip = audioClipObject as AudioClip;
        
        if (audioClip)
        {
            GlobalPointer.audioListenerManager.PlaySFX(audioClip);
        }
	}
	
	// Object
    private void AnimationEvent_CreateObject(GameObject objectPrefab)
    {
        if (objectPrefab)
        {
			// need to catch the prefab or it will warning us some reasource problem
            Object.Instantiate(objectPrefab);
        }
    }
}
