/*
 * A pooled popup that slides in from the right and counts down from numberOfSeconds to "GO!", then
 * calls onCoutdownDone. OnSpawned resets the counter. Start begins the slide tween and the
 * coroutine that lowers the counter once per second. Update copies the counter into the label
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class CountdownPopup : MonoBehaviour {
    public delegate void OnCoutdownDone();
    public UILabel textLabel;
    
    public int numberOfSeconds = 3;
    private int currentCoutdown;
    
    public OnCoutdownDone onCoutdownDone;

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void OnSpawned(string poolName) {
        currentCoutdown = numberOfSeconds;
    }
    
    void OnDespawned(bool preload) {}
    
    void Start () {
        UIRoot uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        Vector3 displayPosition = transform.localPosition;
        if(uiRoot){
            // The popup starts 20 units past the UI design width, or at 960 if no UIRoot is found.
            // It tweens to the origin after a 0.2 s delay.
            displayPosition.x = uiRoot.manualWidth + 20;
        }
        else {
            displayPosition.x = 960;
        }
        transform.localPosition = displayPosition;
        TweenPosition tween = TweenPosition.Begin(gameObject, 1f, Vector3.zero);
        tween.delay = 0.2f;

        StartCoroutine(CoutdownUpdate(0.7f));
    }
    
    // Update is called once per frame
    void Update () {
        if(textLabel != null  && currentCoutdown > 0) {
            textLabel.text = currentCoutdown.ToString();
        }
        
        if(textLabel != null && currentCoutdown <= 0) {
            textLabel.text = "GO!";
        }
    }
    
    IEnumerator CoutdownUpdate(float delay){
        // There is an initial 0.7 s wait, then one second per count. With 3 seconds, the callback
        // fires about 3.7 s after Start.
        yield return new WaitForSeconds(delay);
        while(currentCoutdown > 0) {
            yield return new WaitForSeconds(1.0f);
            currentCoutdown--;
        }
        
        if(onCoutdownDone != null) {
            onCoutdownDone();
        }
    }
}
