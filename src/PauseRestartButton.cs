/*
 * On click, restores normal time scale and reloads the main game through the loader scene.
 */
using UnityEngine;

public class PauseRestartButton : MonoBehaviour
{

    void OnClick()
    {
        Time.timeScale = 1.0f;

        LoaderManager.sceneToLoad = LoaderManager.LoadingScene.MainGame;
        Application.LoadLevel(GlobalValues.loaderScreenLevelName);
    }
}
