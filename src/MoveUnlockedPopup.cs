/*
 * A popup that slows the game while it is shown and replays its child tweens. OnEnable saves
 * Time.timeScale and then multiplies it by timeScaleFactor; OnDisable restores the saved value.
 * Update measures real time through the IgnoreTimeScale base, so popupDuration is not stretched by
 * the slowdown.
 */
using UnityEngine;

public class MoveUnlockedPopup : IgnoreTimeScale {
    public float popupDuration = 2;
    private UITweener[] tweenObjectArray;
    private float currentTimeAlive = 0;

    public float timeScaleFactor = 0.1f;
    private float originalTimeScale = 1;

    // Use this for initialization
    void Awake () {
        originalTimeScale = Time.timeScale;
    }
    protected override void OnEnable() {
        base.OnEnable();
        ResetTweenObjects(true);

        currentTimeAlive = 0;
        originalTimeScale = Time.timeScale;
        // With the defaults, a time scale of 1 becomes 0.1 for as long as the popup is shown.
        Time.timeScale *= timeScaleFactor;
    }
    void OnDisable () {
        Time.timeScale = originalTimeScale;
        ResetTweenObjects(false);
    }
    
    void Start () {
        tweenObjectArray = gameObject.GetComponentsInChildren<UITweener>();
        ResetTweenObjects(true);
    }
    
    private void ResetTweenObjects(bool playAfterReset) {
        if(tweenObjectArray!=null && tweenObjectArray.Length > 0) {
            foreach(UITweener tweenItem in tweenObjectArray) {
                tweenItem.Reset();
                // Sampling at 0 puts every tweened value back at its start before the optional
                // replay.
                tweenItem.Sample(0.0f, false);
                if(playAfterReset) {
                    tweenItem.Play(true);
                }
            }
        }
    }
    
    // Update is called once per frame
    void Update () {
        // This is a real-time delta, so the popup stays 2 seconds on screen even at a 0.1 time
        // scale.
        currentTimeAlive += UpdateRealTimeDelta();
        
        if(currentTimeAlive > popupDuration){
            NGUITools.SetActive(gameObject, false);
        }
    }
    
    public void displayPopup() {
        NGUITools.SetActive(gameObject, true);
    }
}
