/*
 * Forwards a click to the title screen manager's PlayIntroMovie. Awake logs an error when the
 * manager is unassigned, and a click then does nothing.
 */
using UnityEngine;

public class SettingMovieButton : MonoBehaviour
{

    public TitleScreenManager titleManager;

    // Use this for initialization
    void Awake()
    {
        if (!titleManager)
        {
            Debug.LogError("titleManager need to be set!", gameObject);
        }
    }

    void OnClick()
    {
        if (titleManager)
        {
            titleManager.PlayIntroMovie();
        }
    }
}
