/*
 * Replays every child tween of the pause menu each time the menu is enabled, and rewinds them when
 * it is disabled. Awake caches the tweens and the panel, so the tween list is fixed to the
 * children that exist when Awake runs.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
    private UITweener[] tweenObjectArray;

    [HideInInspector]
    public UIPanel uiPanel;
    
    // Use this for initialization
    void Awake () {
        tweenObjectArray = gameObject.GetComponentsInChildren<UITweener>();
        uiPanel = GetComponent<UIPanel>();
    }
    void OnEnable () {
        ResetTweenObjects(true);
    }
    void OnDisable () {
        ResetTweenObjects(false);
    }
    
    void Start () {}
    
    private void ResetTweenObjects(bool playAfterReset) {
        if(tweenObjectArray!=null && tweenObjectArray.Length > 0) {
            foreach(UITweener tweenItem in tweenObjectArray) {
                tweenItem.Reset();
                // Sampling at 0 restores each tween's start values, so the next show animates from
                // the beginning.
                tweenItem.Sample(0.0f, false);
                if(playAfterReset) {
                    tweenItem.Play(true);
                }
            }
        }
    }
    
    // Update is called once per frame
    void Update () {}
}
