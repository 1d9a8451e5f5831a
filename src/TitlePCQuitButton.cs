/*
 * Quits the application on click; in the editor, Application.Quit has no effect.
 */
using UnityEngine;

public class TitlePCQuitButton : MonoBehaviour
{

    void OnClick()
    {
        Application.Quit();
    }
}
