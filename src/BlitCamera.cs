using UnityEngine;

/// <summary>
/// Copies renderTextureToBlit into this camera's target texture after the camera renders.
/// </summary>
public class BlitCamera: MonoBehaviour 
{
	[HideInInspector]
	public RenderTexture renderTextureToBlit;
	
	private void Awake() 
	{
	}
	
	private void OnEnable() 
	{
		
	}
	
	private void OnDisable() 
	{
		
	}
	
	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}

	/// <summary>
	/// If targetTexture is null, Unity's Blit writes to the screen.
	/// </summary>
	private void OnPostRender() {
		Graphics.Blit(renderTextureToBlit, GetComponent<Camera>().targetTexture);
	}
}
