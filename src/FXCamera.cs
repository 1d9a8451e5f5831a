////////////////
//
//Script for attaching to the camera that is rendering/post-processing the effects done
//
///////////////
using UnityEngine;

/// <summary>
/// Post-processes the rendering manager's game render texture into this camera's target texture in
/// OnPostRender, choosing bloom, desaturate, pixelate or a plain copy from fxState. The public
/// methods set the state and its timing. Update counts time, ends timed effects and turns the FX
/// camera on or off through the rendering manager.
/// </summary>
public class FXCamera : MonoBehaviour 
{
	/// <summary>
	/// Cached from the camera in Awake, so a later change to the camera's targetTexture is not
	/// picked up.
	/// </summary>
	private RenderTexture renderTextureTarget;
	
	public enum FXCameraState 
	{
		None,
		Bloom,
		Desaturate,
		pixelate
	}
	
	public bool allowBloom = true;
	
	public Material desaturateOriginalMaterial;
	public Material pixelateOriginalMaterial;
	public Material blurHorizontalOriginalMaterial;
	public Material blurVerticalOriginalMaterial;
	//I have to modify the value dynamically, so the shader cannot be statically loaded so I will need to create a material shader logic instance
	public Material glowOriginalMaterial;

	public Material desaturateMaterial;
	public Material pixelateMaterial;
	public Material blurHorizontalMaterial;
	public Material blurVerticalMaterial;
	public Material glowMaterial;

	private FXCameraState fxState;

	//Timing values for the current effect
	private float currentEffectDuration = 0.0f;
	private float currentEffectDelay = 0.0f;
	private float timeInCurrentEffect = 0.0f;
	
	private float desaturateFactor = 0.0f;
	
	private float pixelateFactor = 0.0f;
	private float pixelateSpeed = 0.0f;
	private Vector4 pixelateDarkenValue = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
	private float pixelateDarkenSpeed = 0.0f;

	private void Awake()
	{		
		// Each effect gets its own material copy, so setting shader values here leaves the
		// inspector-assigned assets unchanged; OnDestroy frees these copies.
		desaturateMaterial = new Material(desaturateOriginalMaterial);
		pixelateMaterial = new Material(pixelateOriginalMaterial);
		blurHorizontalMaterial = new Material(blurHorizontalOriginalMaterial);
		blurVerticalMaterial = new Material(blurVerticalOriginalMaterial);
		glowMaterial = new Material(glowOriginalMaterial);
			
		Camera cameraComponent = this.GetComponent<Camera>();
		
		this.renderTextureTarget = cameraComponent.targetTexture;
		
		fxState = FXCameraState.None;
		timeInCurrentEffect = 0.0f;
		currentEffectDuration = 0.0f;
		currentEffectDelay = 0.0f;
	}

	private void OnEnable()
	{
	}
	
	private void OnDisable()
	{	
	}
	
	private void OnDestroy()
	{
		Destroy(desaturateMaterial);
		Destroy(pixelateMaterial);
		Destroy(blurHorizontalMaterial);
		Destroy(blurVerticalMaterial);
		Destroy(glowMaterial);
	}
	
	private void Start () 
	{
	}
		
	private void Update ()
	{
		if(fxState != FXCameraState.None) 
		{
			// Enabled every frame while an effect is set, including its delay, and disabled once
			// the state returns to None.
			GlobalPointer.renderingManager.EnableFxCamera(true);
			
			timeInCurrentEffect += Time.deltaTime;
			
			// A duration of zero or less never expires, as with desaturation's -1. During the
			// delay Update returns before touching the material, though OnPostRender already blits
			// with the current state.
			if(timeInCurrentEffect >= currentEffectDuration && currentEffectDuration > 0) 
			{
				fxState = FXCameraState.None;
			}
			else if(timeInCurrentEffect < currentEffectDelay) {
				return;
			}
		}
		else 
		{
			GlobalPointer.renderingManager.EnableFxCamera(false);
		}
		
		switch(fxState) 
		{
			case FXCameraState.None :
			{
			} break;
			
			case FXCameraState.Bloom :
			{
			} break;
			
			case FXCameraState.Desaturate :
			{
				desaturateMaterial.SetFloat("_DesaturateFactor", desaturateFactor);
			} break;
			
			case FXCameraState.pixelate :
			{
				//UPDATE THE PIXELATION EFFECT
				pixelateFactor += pixelateSpeed * Time.deltaTime;
				pixelateMaterial.SetFloat("_PixelateFactor", pixelateFactor);
				
				pixelateDarkenValue -= pixelateDarkenSpeed * Time.deltaTime * new Vector4(1, 1, 1, 1);
				pixelateDarkenValue.w = 1;
				pixelateMaterial.SetVector("_ColorMultiplier", pixelateDarkenValue);
			} break;
		}
	}
	
	public void StopEffect () 
	{
		fxState = FXCameraState.None;
	}
	
	public void BloomScreen () 
	{
		fxState = FXCameraState.Bloom;
	}
	
	public void DesaturateScreen(float desaturateValue) 
	{
		desaturateFactor = desaturateValue;
		
		desaturateMaterial.SetFloat("_DesaturateFactor", desaturateFactor);
	
		currentEffectDelay = 0.0f;
		// -1 makes the effect last until another call, and a factor near zero switches effects
		// off.
		currentEffectDuration = -1.0f;
		timeInCurrentEffect = 0.0f;
		
		if(Mathf.Approximately(desaturateFactor,  0.0f)) {
			fxState = FXCameraState.None;
		}
		else {
			fxState = FXCameraState.Desaturate;
		}
	}
	
	public void PixelateScreen ( float delay, float duration, float speed, float darkenSpeed ) 
	{
		currentEffectDelay = delay;
		// The stored duration includes the delay, so expiry is measured from this call.
		currentEffectDuration = duration + delay;
		timeInCurrentEffect = 0.0f;
		pixelateFactor = 1.0f;
		pixelateSpeed = speed;
		pixelateDarkenValue = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);
		pixelateDarkenSpeed = darkenSpeed;
		
		//Update the pixelateMaterial values
		pixelateMaterial.SetFloat("_PixelateFactor", pixelateFactor);
		pixelateMaterial.SetVector("_ColorMultiplier", pixelateDarkenValue);
		
		fxState = FXCameraState.pixelate;
	}

	void OnPostRender () 
	{		
		
		switch(fxState) 
		{
			case FXCameraState.None :
			{
				Debug.Log("should not happen");
				Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget);
			} break;
			
			case FXCameraState.Bloom :
			{
				if(allowBloom) 
				{
					//Downsample and blur the image
					Graphics.SetRenderTarget(GlobalPointer.renderingManager.smallSizeRt1);
					// Outside the editor each target is cleared before it is drawn.
					if(!Application.isEditor) {
						GL.Clear(true, true, Color.black);
					}
					Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, GlobalPointer.renderingManager.smallSizeRt1);
					
					// The blur size is one texel in UV units, for example 1/256 for a 256-wide
					// texture.
					blurHorizontalMaterial.SetFloat("_BlurSize", 1.0f / GlobalPointer.renderingManager.smallSizeRt2.width);
					Graphics.SetRenderTarget(GlobalPointer.renderingManager.smallSizeRt2);
					if(!Application.isEditor) {
						GL.Clear(true, true, Color.black);
					}
					Graphics.Blit(GlobalPointer.renderingManager.smallSizeRt1, GlobalPointer.renderingManager.smallSizeRt2, blurHorizontalMaterial);
					
					blurVerticalMaterial.SetFloat("_BlurSize", 1.0f / GlobalPointer.renderingManager.smallSizeRt1.height);
					Graphics.SetRenderTarget(GlobalPointer.renderingManager.smallSizeRt1);
					if(!Application.isEditor) {
						GL.Clear(true, true, Color.black);
					}
					Graphics.Blit(GlobalPointer.renderingManager.smallSizeRt2, GlobalPointer.renderingManager.smallSizeRt1, blurVerticalMaterial);
				
					glowMaterial.SetTexture("_GlowTex", GlobalPointer.renderingManager.smallSizeRt1);
					Graphics.SetRenderTarget(renderTextureTarget);
					if(!Application.isEditor) {
						GL.Clear(true, true, Color.black);
					}
					Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget, glowMaterial);
				}
				else {
					Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget);
				}
			} break;
			
			case FXCameraState.Desaturate :
			{
				Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget, desaturateMaterial);
			} break;
			
			case FXCameraState.pixelate :
			{
				//Update the pixelateMaterial width and height uniforms (used in main pixelate algorithm)
				pixelateMaterial.SetFloat("_TextureWidth", (float)GlobalPointer.renderingManager.gameRenderTexture.width);
				pixelateMaterial.SetFloat("_TextureHeight", (float)GlobalPointer.renderingManager.gameRenderTexture.height);
				
				Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget, pixelateMaterial);
			} break;
			
			default :
			{
				Graphics.Blit(GlobalPointer.renderingManager.gameRenderTexture, renderTextureTarget);
			} break;
		}
	}
}
