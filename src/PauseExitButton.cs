/*
 * Sends the player to the title on a click, or on Escape, which is checked every frame while the
 * object is enabled.
 */
using UnityEngine;

public class PauseExitButton : MonoBehaviour
{

    void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            GlobalPointer.gameManager.GoToTitle();
        }
    }

    void OnClick()
    {
        GlobalPointer.gameManager.GoToTitle();
    }
}
