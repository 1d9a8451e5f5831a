using UnityEngine;
using System.Collections;
using System.IO;

public class DebugCapture : MonoBehaviour {

	public GameObject fpsCounter;
	public Camera hudCamera;

	// Use this for game initialization.
	void Awake () {
		// A counter that is inactive at Awake is dropped, so captures never switch it on.
		if (fpsCounter) if (!fpsCounter.active) fpsCounter = null;
	}
	
	// Use this for be called every time this script attach is activated.
	void OnEnable () {
	}
	
	// Use this for be called every time this script attach is deactivated.
	void OnDisable () {
	}
	
	// Use this for initialization.
	void Start () {
	}
	
	// Update is called once per frame.
	void Update () {
		if (Input.GetKeyDown(KeyCode.Alpha1)) {
			StartCoroutine(ScreenshotEncode(false));
		}
		else if (Input.GetKeyDown(KeyCode.Alpha2)) {
			StartCoroutine(ScreenshotEncode(true));
		}
	}
	
	
	/// <summary>
	/// With removeHUD and a HUD camera, only that camera is hidden. Otherwise only the FPS counter
	/// is hidden, so key 1 still keeps the HUD.
	/// </summary>
	private IEnumerator ScreenshotEncode(bool removeHUD = false) {
		
		if (removeHUD && hudCamera) {
			hudCamera.enabled = false;
		}
		else if (fpsCounter) {
			NGUITools.SetActive(fpsCounter, false);
		}
		
		// wait for graphics to render
		yield return new WaitForEndOfFrame();
		
		// create a texture to pass to encoder
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		
		// put buffer into texture
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();
		
		// wait for encoding the next frame
		yield return 0;
		
		byte[] bytes = texture.EncodeToPNG();
		
		// Screenshots go to a folder one level above Application.dataPath.
		string screenshotDir = Application.dataPath + "/../Screenshots/";
		if (!Directory.Exists(screenshotDir)) {
			Directory.CreateDirectory(screenshotDir);
		}
		
		File.WriteAllBytes(screenshotDir + GlobalUtils.GenerateFileName("Screenshot") + ".png", bytes);
		
		// Frees the screen-sized texture so repeated captures do not keep it in memory.
		DestroyObject(texture);
		
		// Uses the same test as the hide step, so the same object is turned back on.
		if (removeHUD && hudCamera) {
			hudCamera.enabled = true;
		}
		else if (fpsCounter) {
			NGUITools.SetActive(fpsCounter, true);
		}
		
	}

}
