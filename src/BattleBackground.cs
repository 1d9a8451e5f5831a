/*
 * Controls the battle screen's full-screen black fade and a victory text banner that slides in
 * horizontally. Awake publishes the instance through GlobalPointer so other code can call FadeOut,
 * DisplayVictoryText and HideVictoryText. OnEnable hides both elements each time the object is
 * enabled. Start caches the parent UIRoot, whose manualWidth sets the off-screen x used by both
 * victory text methods, so those methods need Start to have run first.
 */
using UnityEngine;

public class BattleBackground : MonoBehaviour {
    public UITexture fadeTexture;
    
    public GameObject victoryTextObject;
    
    private UIRoot mRoot;

    // Use this for initialization
    void Awake () {
        GlobalPointer.battleBackground = this;
    }
    void OnEnable () {
        if(fadeTexture) {
            fadeTexture.enabled = false;
        }
        if(victoryTextObject) {
            NGUITools.SetActive(victoryTextObject, false);
        }
    }
    void OnDisable () {}
    
    void Start () {
        mRoot = NGUITools.FindInParents<UIRoot>(this.gameObject);
    }
    
    // Update is called once per frame
    void Update () {}
    
    public void FadeOut(float duration) {
        // Does nothing while this component is disabled. The texture first gets transparent black,
        // so the tween always runs from alpha 0 to alpha 1 over duration seconds, whatever colour
        // the texture had before.
        if(enabled && fadeTexture) {
            fadeTexture.color = new Color(0f, 0f, 0f, 0f);
            fadeTexture.enabled = true;
            TweenColor.Begin(fadeTexture.gameObject, duration, new Color(0f, 0f, 0f, 1f));
        }
    }
    
    public void DisplayVictoryText(float scrollInDuration) {
        if(victoryTextObject) {
            NGUITools.SetActive(victoryTextObject, true);
            
            //Scroll text on
            Vector3 scrolloffLocation = victoryTextObject.transform.localPosition;
            // The off-screen x is 20 units past the design width, scaled by the object's own x
            // scale. For example, manualWidth 960 and scale 1 give x = 980, and the text is then
            // tweened to x = 0.
            scrolloffLocation.x = (mRoot.manualWidth + 20)*victoryTextObject.transform.localScale.x;
            victoryTextObject.transform.localPosition = scrolloffLocation;
            Vector3 onLocation = scrolloffLocation;
            onLocation.x = 0;
            TweenPosition.Begin(victoryTextObject, scrollInDuration, onLocation);
        }
    }

    public void HideVictoryText(float scrollOutDuration) {
        if(victoryTextObject) {
            NGUITools.SetActive(victoryTextObject, true);
            
            //Scroll text off
            Vector3 offLocation = victoryTextObject.transform.localPosition;
            offLocation.x = (mRoot.manualWidth + 20)*victoryTextObject.transform.localScale.x;
            TweenPosition.Begin(victoryTextObject, scrollOutDuration, offLocation);
        }
    }
}
