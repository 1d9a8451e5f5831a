/*
 * A timing minigame in which a thumb sprite moves right at thumbSpeed and the player must click
 * while it overlaps each hit zone in turn. Update moves the thumb, reports a failure once it
 * passes the current zone, and sends mouse presses to OnPress. OnPress ray-casts from the thumb's
 * screen position into the zone, places a coloured marker, plays a sound and advances
 * nextHitZoneIndex. onHitZone reports each zone hit and onMinigameDone reports the overall result.
 * ActivateMinigame and DeactivateMinigame reset the state and toggle the object.
 */
using UnityEngine;

public class UIDashAttackMinigame : MonoBehaviour {
	public float thumbSpeed = 50;
	public enum MinigameResultType {
		Failed,
		NormalSuccess,
		CriticalSuccess
	}
	public delegate void DashMinigameOnHitZoneDelegate(int zoneHitIndex);
	public DashMinigameOnHitZoneDelegate onHitZone;
	public delegate void DashMinigameDoneDelegate(MinigameResultType minigameResult);
	public DashMinigameDoneDelegate onMinigameDone;
	
	private UISprite backgroundSprite;
	
	public UIDashAttackHitZone[] hitZoneArray;
	
	public UISprite[] thumbMarkerArray;
	
	public UISprite thumbSprite;
	
	/// <summary>
	/// The number of zones actually played: the smaller of the two array lengths, so each played
	/// zone has a marker.
	/// </summary>
	private int numberOfHitZone;
	
	private int nextHitZoneIndex;
	
	/// <summary>
	/// Counted per zone. A run is critical only if every played zone was hit in its critical part.
	/// </summary>
	private int numberOfCriticalHit;
	
	private Camera uiCam;
	
	/// <summary>
	/// Captured once in Awake. Every reset moves the thumb back to this position.
	/// </summary>
	private Vector3 thumbInitialPosition;
	
	public AudioClip[] successAudioClip;
	public AudioClip failureAudioClip;

    // Use this for initialization
    void Awake () {
		uiCam = NGUITools.FindCameraForLayer(gameObject.layer);
		
		numberOfHitZone = hitZoneArray.Length;
		
		if(hitZoneArray.Length != thumbMarkerArray.Length) {
			Debug.LogError("thumbMarkerArray need to be the same size as hitZoneArray!");
			numberOfHitZone = Mathf.Min(hitZoneArray.Length, thumbMarkerArray.Length);
		}
		
		thumbInitialPosition = thumbSprite.cachedTransform.localPosition;
		
		ResetMinigame();
	}
	void OnEnable () {
		ResetMinigame();
	}
	void OnDisable () {}
	
	private void ResetMinigame(){
		nextHitZoneIndex = 0;
		numberOfCriticalHit = 0;
		
		thumbSprite.cachedTransform.localPosition = thumbInitialPosition;
	}
	
	public void ActivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, true);

        foreach (UISprite item in thumbMarkerArray)
        {
            NGUITools.SetActive(item.gameObject, false);
        }
	}
	
	public void DeactivateMinigame() {
		ResetMinigame();
		
		NGUITools.SetActive(gameObject, false);
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// With no thumb or no zones, the minigame reports Failed and deactivates at once.
		if(thumbSprite == null || numberOfHitZone <= 0) {
			if(onMinigameDone != null) {
				onMinigameDone(MinigameResultType.Failed);
			}
			DeactivateMinigame();
		}
		else {
			//Move thumb while checking language to see if the thumb is after the last hit zone
			Vector3 newThumbPosition = thumbSprite.cachedTransform.localPosition;
			newThumbPosition.x += thumbSpeed*Time.deltaTime;
			thumbSprite.cachedTransform.localPosition = newThumbPosition;
			
			// Uses the thumb's left edge, estimated by subtracting half its lossyScale width. The
			// thumb therefore fails only once it has fully cleared the zone.
			if(hitZoneArray[nextHitZoneIndex].isXPositionAfterZone(thumbSprite.cachedTransform.position.x - thumbSprite.cachedTransform.lossyScale.x/2)) {
				//The whole thumb is after the zone, let just fail
				if(failureAudioClip != null) {
					NGUITools.PlaySound(failureAudioClip);
				}
				
				if(onMinigameDone != null) {
					onMinigameDone(MinigameResultType.Failed);
				}
			}
			else if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2)){
				OnPress(true);
			}
			else if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2)){
				OnPress(false);
			}
		}
	}
	
	private void OnPress(bool isPressed){
		if(!isPressed) {
			return;
		}
		
		// Projects the thumb's world position to the screen and back into a ray, so the zone
		// colliders are tested along the UI camera's view.
		Ray hitRay = uiCam.ScreenPointToRay(uiCam.WorldToScreenPoint(thumbSprite.cachedTransform.position));
		
		UIDashAttackHitZone.UIDashAttackHitType hitTypeInfo = UIDashAttackHitZone.UIDashAttackHitType.None;
		if(hitZoneArray[nextHitZoneIndex].testHit(hitRay, out hitTypeInfo)){
			if(onHitZone != null) {
				onHitZone(nextHitZoneIndex);
			}
			
			if(successAudioClip != null && successAudioClip.Length > 0) {
				// The modulo cycles through the clips. With 2 clips, zones 0, 1 and 2 play clips
				// 0, 1 and 0.
				NGUITools.PlaySound(successAudioClip[nextHitZoneIndex%(successAudioClip.Length)]);
			}
			thumbMarkerArray[nextHitZoneIndex].cachedTransform.position = thumbSprite.cachedTransform.position;
			// Red marks a normal hit; blue replaces it for a critical hit.
			thumbMarkerArray[nextHitZoneIndex].color = Color.red;
			if(hitTypeInfo == UIDashAttackHitZone.UIDashAttackHitType.CriticalZone) {
				numberOfCriticalHit++;
				thumbMarkerArray[nextHitZoneIndex].color = Color.blue;
			}
			
			NGUITools.SetActive(thumbMarkerArray[nextHitZoneIndex].gameObject, true);
			
			nextHitZoneIndex++;
			if(nextHitZoneIndex >= numberOfHitZone) {
				MinigameResultType resultType = MinigameResultType.NormalSuccess;
				
				// For example, 3 zones with 2 critical hits give NormalSuccess, while 3 critical
				// hits out of 3 give CriticalSuccess.
				if(numberOfCriticalHit == numberOfHitZone) {
					resultType = MinigameResultType.CriticalSuccess;
				}
				if(onMinigameDone != null) {
					onMinigameDone(resultType);
				}
			}
		}
		else {
			// A press outside the current zone ends the game as Failed.
			if(failureAudioClip != null) {
					NGUITools.PlaySound(failureAudioClip);
				}
			if(onMinigameDone != null) {
				onMinigameDone(MinigameResultType.Failed);
			}
		}
	}
}
