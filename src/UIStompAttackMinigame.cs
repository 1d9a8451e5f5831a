/*
 * A button-mashing minigame that drives a slider upward against gravity. Awake fills any
 * unassigned references from the children and finds the UI camera. Update turns each mouse release
 * into a speed boost, lets gravity pull the speed down, clamps it and moves the slider. Other code
 * calls IsInHitZone to judge where the thumb sits against the hit zone's colliders.
 */
using UnityEngine;

public class UIStompAttackMinigame : MonoBehaviour {
	public enum MinigameResultType{
		Failed,
		NormalSuccess,
		CriticalSuccess
	}
	
	public float progressBarIncreasePerPress = 0.025f;
	public float progressBarGravity = 0.5f;
	public float minProgressBarSpeed = -0.5f;
    public float maxProgressBarSpeed = 0.5f;

    /// <summary>
    /// The number of seconds without a release after which any upward speed is dropped to 0.
    /// </summary>
    public float timeToStopMomentum = 0.1f;
	
	public UISlider progressBar;
	
	public UIStompAttackHitZone hitZone;
	
	public UISprite thumbSprite;
	
	private float currentProgressBarSpeed;
	
	private Camera UICam;
	
	private float timeSinceLastPress;
	public AudioClip pressAudioClip;

    // Use this for initialization
    void Awake () {
		UICam = NGUITools.FindCameraForLayer(gameObject.layer);
		
		if(!progressBar) {
			progressBar = GetComponentInChildren<UISlider>();
		}
		if(!hitZone) {
			hitZone = GetComponentInChildren<UIStompAttackHitZone>();
		}
		if(!thumbSprite) {
			thumbSprite = progressBar.thumb.GetComponent<UISprite>();
		}
	}
	void OnEnable () {
		ResetMinigame();
	}
	void OnDisable () {}
	
	private void ResetMinigame(){
		currentProgressBarSpeed = 0;
		progressBar.sliderValue = 0;
		timeSinceLastPress = 0;
	}
	
	public void ActivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, true);
	}
	
	public void DeactivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, false);
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0) {
			return;
		}
		
		// Dividing by the time scale makes the bar move in real time even when the game is slowed.
		// A time scale of 0 returns early above, so this never divides by zero.
		float deltaTime = Time.deltaTime/Time.timeScale;
		
		if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2)){
			if(pressAudioClip != null) {
				NGUITools.PlaySound(pressAudioClip);
			}
			// Releases, not presses, add speed. Each release adds 0.025 by default.
			currentProgressBarSpeed += progressBarIncreasePerPress;
			timeSinceLastPress = 0;
		}
		else {
			timeSinceLastPress += deltaTime;
			if(timeSinceLastPress >= timeToStopMomentum && currentProgressBarSpeed > 0) {
				currentProgressBarSpeed = 0;
			}
		}
		
		// Worked numbers with the defaults at 60 fps: gravity removes about 0.0083 speed per
		// frame, and speed is clamped to plus or minus 0.5. At a speed of 0.5, the bar moves about
		// 0.0083 per frame.
		currentProgressBarSpeed -= progressBarGravity*deltaTime;
		currentProgressBarSpeed = Mathf.Clamp(currentProgressBarSpeed, minProgressBarSpeed, maxProgressBarSpeed);
		progressBar.sliderValue += (currentProgressBarSpeed*(deltaTime));
		
		// At either end of the bar, the stored speed is cleared.
		if(Mathf.Approximately(progressBar.sliderValue, 0) || Mathf.Approximately(progressBar.sliderValue, 1)) {
			currentProgressBarSpeed = 0;
		}
	}
	
	public bool IsInHitZone(out MinigameResultType resultType){
		resultType = MinigameResultType.Failed;
		
		Vector3 position = thumbSprite.cachedTransform.position;
		Vector2 pivotOffset = thumbSprite.pivotOffset;
		// Moves the test point away from the transform position by pivotOffset plus a half-size
		// correction, scaled by lossyScale. The point is then projected into a ray.
		position.x += (pivotOffset.x + 0.5f)*thumbSprite.cachedTransform.lossyScale.x;
		position.y += (pivotOffset.y - 0.5f)*thumbSprite.cachedTransform.lossyScale.y;
		Ray hitRay = UICam.ScreenPointToRay(UICam.WorldToScreenPoint(position));
		
		UIStompAttackHitZone.UIStompAttackHitType hitTypeInfo = UIStompAttackHitZone.UIStompAttackHitType.None;
		if(hitZone.testHit(hitRay, out hitTypeInfo)){
			// A safe hit maps to NormalSuccess and a critical hit maps to CriticalSuccess. A miss
			// stays Failed.
			switch(hitTypeInfo) {
				case UIStompAttackHitZone.UIStompAttackHitType.SafeZone:
					resultType = MinigameResultType.NormalSuccess;
					break;
				case UIStompAttackHitZone.UIStompAttackHitType.CriticalZone:
					resultType = MinigameResultType.CriticalSuccess;
					break;
			}
		}
		
		bool isHit = false;
    	
    	if(resultType != MinigameResultType.Failed){
    		isHit = true;
    	}
		
		return isHit;
	}
}
