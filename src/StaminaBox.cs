/*
 * One stamina slot in the HUD, drawn as an empty box with a full box on top. Activation pops the
 * empty box in by scaling it up from zero. Later state changes tween the full box's scale up for
 * Full or down to zero for Empty, and the pooling callbacks reset the slot to hidden and
 * NotActivated.
 */
using UnityEngine;

public class StaminaBox : MonoBehaviour {

	public UISprite emptyBox;
	public UISprite fullBox;
	private Vector3 emptyBoxActiveScale;
	private Vector3 fullBoxActiveScale;
	public float boxScaleDuration = 0.3f;
	
	[HideInInspector]
	public staminaBoxState currentState { get; private set; }
	
	public enum staminaBoxState {
		NotActivated,
		Activating,
		Empty,
		Full
	};
	
	/// <summary>
	/// The scales are captured here, before any tween shrinks them, so they serve as the shown
	/// sizes for every later use from the pool.
	/// </summary>
	void Awake()
	{
		currentState = staminaBoxState.NotActivated;
		
		if(emptyBox)
		{
			NGUITools.SetActive(emptyBox.gameObject, false);
			emptyBoxActiveScale = emptyBox.transform.localScale;
		}
		
		if(fullBox)
		{
			NGUITools.SetActive(fullBox.gameObject, false);
			fullBoxActiveScale = fullBox.transform.localScale;
		}
	}
	
	void OnSpawned(string poolName)
	{
		currentState = staminaBoxState.NotActivated;
		
		if(emptyBox)
		{
			NGUITools.SetActive(emptyBox.gameObject, false);
		}
		
		if(fullBox)
		{
			NGUITools.SetActive(fullBox.gameObject, false);
		}
	}
	
	void OnDespawned(bool preload)
	{
		currentState = staminaBoxState.NotActivated;
		
		if(emptyBox)
		{
			NGUITools.SetActive(emptyBox.gameObject, false);
		}
		
		if(fullBox)
		{
			NGUITools.SetActive(fullBox.gameObject, false);
		}
	}
	
	void Start ()
	{

	}

	void Update ()
	{

	}
	
	public void ActivateBox(staminaBoxState initialState)
	{
		// Activation happens once per spawn; further calls are ignored until the state returns to
		// NotActivated.
		if(currentState != staminaBoxState.NotActivated)
		{
			return;
		}
		
		currentState = staminaBoxState.Activating;
		
		if(emptyBox)
		{
			NGUITools.SetActive(emptyBox.gameObject, true);
			
			emptyBox.transform.localScale = Vector3.zero;
			
			TweenScale newTweenScale = TweenScale.Begin(emptyBox.gameObject, boxScaleDuration, emptyBoxActiveScale);
			newTweenScale.method = UITweener.Method.Linear;
		}
		if(fullBox)
		{
			NGUITools.SetActive(fullBox.gameObject, true);
			
			// The full box starts at zero scale, so SetBoxState below grows it for Full and leaves
			// it hidden for Empty.
			fullBox.transform.localScale = Vector3.zero;
		}
		
		SetBoxState(initialState);
	}
	
	public void SetBoxState(staminaBoxState newState)
	{
		// Calls made before ActivateBox are ignored; ActivateBox sets Activating first so that its
		// own call to this method gets through.
		if(currentState == staminaBoxState.NotActivated)
		{
			return;
		}
		
		switch(newState)
		{
			case staminaBoxState.NotActivated:
				if(emptyBox)
				{
					NGUITools.SetActive(emptyBox.gameObject, false);
				}
				if(fullBox)
				{
					NGUITools.SetActive(fullBox.gameObject, false);
				}
				
				break;
			case staminaBoxState.Empty:
				if(fullBox)
				{
					TweenScale newTweenScale = TweenScale.Begin(fullBox.gameObject, boxScaleDuration, Vector3.zero);
					newTweenScale.method = UITweener.Method.Linear;
				}
				
				break;
			case staminaBoxState.Full:
				if(fullBox)
				{
					TweenScale newTweenScale = TweenScale.Begin(fullBox.gameObject, boxScaleDuration, fullBoxActiveScale);
					newTweenScale.method = UITweener.Method.Linear;
				}
				
				break;
		}
		
		currentState = newState;
	}
}
