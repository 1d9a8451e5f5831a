/*
 * On click, switches to full screen at the current resolution if not already full screen, then
 * from the next Update on loads the movie scene when sound is on, or the loader scene heading for
 * the title otherwise.
 */
using UnityEngine;

public class PCInit : MonoBehaviour 
{
	bool	m_goingFullScreen = false;

	void Awake()
	{
	}

	void OnEnable(){
	}

	void OnDisabled(){
	}
	
	void OnDestroy(){
	}
	
	void Start()
	{
		ApplicationManagerLogic applicationManagerLogic = GlobalPointer.applicationManager; 
		if ( applicationManagerLogic != null )
		{
		}
	}
	
	void Update()
	{
		if( m_goingFullScreen )
		{
			if( GlobalPointer.userDataManager.soundIsOn )
			{
				Application.LoadLevel("PCMovieScene");
			}
			else
			{
		        LoaderManager.sceneToLoad = LoaderManager.LoadingScene.Title;
   				Application.LoadLevel(GlobalValues.loaderScreenLevelName);
			}

		}
	}
	
	void OnClick()
	{
		// The flag makes any later click do nothing.
		if( m_goingFullScreen == false )
		{
			// Move to full screen
			if( Screen.fullScreen == false )
			{
				Resolution resolution = Screen.currentResolution;
				Screen.SetResolution( resolution.width, resolution.height, true );
			}
			m_goingFullScreen = true;
		}
	}
}
