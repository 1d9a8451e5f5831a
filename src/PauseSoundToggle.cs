/*
 * Shows the on or off sprite depending on whether the stored sound flag matches
 * soundEnabledToggle, checking every frame so it follows changes made by the sound buttons.
 */
using UnityEngine;

public class PauseSoundToggle : MonoBehaviour
{
    public UISprite offToggle;
    public UISprite onToggle;


    /// <summary>
    /// The flag value counted as on; with false, the on sprite shows while sound is off.
    /// </summary>
    public bool soundEnabledToggle = true;

    private UIPanel parentPanel;

    // Use this for initialization
    void Awake()
    {

    }

    void OnEnable()
    {
        parentPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        TestToggle();
    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        TestToggle();
    }

    private void TestToggle()
    {
        // Tracks whether any sprite changed, so the panel refresh runs only on frames that
        // actually changed something.
        bool needUpdate = false;

        if (GlobalPointer.userDataManager.soundIsOn == soundEnabledToggle)
        {
            if (!onToggle.enabled)
            {
                onToggle.enabled = true;
                needUpdate = true;
            }
            if (offToggle.enabled)
            {
                offToggle.enabled = false;
                needUpdate = true;
            }
        }
        else
        {
            if (onToggle.enabled)
            {
                onToggle.enabled = false;
                needUpdate = true;
            }

            if (!offToggle.enabled)
            {
                offToggle.enabled = true;
                needUpdate = true;
            }
        }

        if (needUpdate && parentPanel != null)
        {
            parentPanel.Refresh();
        }
    }
}
