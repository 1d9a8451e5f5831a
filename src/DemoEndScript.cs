/*
 * Swaps between an end screen and a leaderboard screen. ShowLeaderboard hides the end screen and
 * shows the leaderboard, and OnLeaderboardDone does the reverse.
 */
using UnityEngine;

public class DemoEndScript : MonoBehaviour {
    public GameObject endScreen;
    public GameObject leaderboardScreen;

    // Use this for initialization
    void Awake () {}
    void OnEnable () {}
    void OnDisable () {}
    
    void Start () {}
    
    // Update is called once per frame
    void Update () {}
    
    public void ShowLeaderboard() {
        NGUITools.SetActive(endScreen, false);
        NGUITools.SetActive(leaderboardScreen, true);
    }
    
    public void OnLeaderboardDone() {
        NGUITools.SetActive(endScreen, true);
        NGUITools.SetActive(leaderboardScreen, false);
    }
}
