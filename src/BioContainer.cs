using UnityEngine;

/// <summary>
/// Shows the locked or unlocked art for one bio and scales it down to fit screens narrower than the
/// UI root's design ratio.
/// </summary>
public class BioContainer : MonoBehaviour
{
	public UserDataManager.UnlockedBioType bioType;
	public UISprite lockedSprite;
	public UISprite unlockedSprite;
	
	private UIRoot mRoot = null;

	// Use this for initialization
	void Awake()
	{	
	}

	void OnEnable()
	{
		bool bioUnlocked = IsBioUnlocked();
		if(lockedSprite)
		{
			NGUITools.SetActive(lockedSprite.gameObject, !bioUnlocked);
		}
	
		if(unlockedSprite)
		{
			NGUITools.SetActive(unlockedSprite.gameObject, bioUnlocked);
		}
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
		UpdateTransform();
	}
	
	public void UpdateTransform()
	{
		if (!mRoot) mRoot = NGUITools.FindInParents<UIRoot>(gameObject);

		float screenRatio = (float)Screen.width/(float)Screen.height;
		// Uses the root's manual size as the design aspect ratio; a zero manualHeight gives an
		// infinite or NaN ratio.
		float targetRatio = (float)mRoot.manualWidth/(float)mRoot.manualHeight;
		
		// Try scale this way
		Vector3 currentScale = transform.localScale;
		if(screenRatio < targetRatio)
		{
			// ipad 4: Need to scale down
			currentScale.x = screenRatio/targetRatio;
			currentScale.y = screenRatio/targetRatio;
		}
		else
		{
			// Ipad 1: Can't scale down because there is no down to be done
			currentScale.x = 1;
			currentScale.y = 1;
		}
		transform.localScale = currentScale;
	}

	bool IsBioUnlocked()
	{
		return GlobalPointer.userDataManager.IsBioUnlocked(bioType);
	}

}
