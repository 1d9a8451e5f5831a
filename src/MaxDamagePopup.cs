/*
 * Shows a multiplier label for timeToStayAlive seconds of scaled time, then hides itself. The
 * isAlive setter does three things together: it stores the flag, restarts the timer, and activates
 * or deactivates the game object.
 */
using UnityEngine;

public class MaxDamagePopup : MonoBehaviour {
    public UILabel multiplierLabel;
    
    public float timeToStayAlive = 1.0f;
    private bool _isAlive = false;
    private bool isAlive {
        get {
            return _isAlive;
        }
        set {
            _isAlive = value;
            currentTimeAlive = 0;
            NGUITools.SetActive(gameObject, value);
            
        }
    }
    private float currentTimeAlive= 0;

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {
        if(isAlive) {
            currentTimeAlive += Time.deltaTime;
            // The comparison is strict. With the default 1.0 s, the popup hides on the first frame
            // after more than one second has built up.
            if(currentTimeAlive > timeToStayAlive) {
                isAlive = false;
            }
        }
    }
    
    public void DisplayMessage(string multiplierText) {
        multiplierLabel.text = multiplierText;
        isAlive = true;
    }
}
