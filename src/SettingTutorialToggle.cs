/*
 * Shows the on or off sprite depending on whether IsTutorialOn equals tutorialEnabledToggle,
 * rechecking every frame so it follows changes made by the tutorial buttons.
 */
using UnityEngine;

public class SettingTutorialToggle : MonoBehaviour
{
    public UISprite offToggle;
    public UISprite onToggle;


    /// <summary>
    /// The tutorial state treated as on; with false, the on sprite shows while the tutorial is off.
    /// </summary>
    public bool tutorialEnabledToggle = true;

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
        // Set only when a sprite actually flips, so the panel refresh runs on changes and not on
        // every frame.
        bool needUpdate = false;

        if (GlobalPointer.userDataManager.IsTutorialOn() == tutorialEnabledToggle)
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
