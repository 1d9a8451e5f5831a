/*
 * Loads the next enemy's VS screen prefab from Resources, parents it under this object and starts
 * it. The screen is destroyed when it reports it is done through its delegate.
 */
using UnityEngine;

public class VS_Manager : MonoBehaviour
{
	private VS_Screen vsScreen;
	
	public string[] enemyVsScreenResourceName;
    
    public float onScreenDuration
    {
        get
        {
            // Returns 0 while no screen exists.
            if (vsScreen != null)
            {
                return vsScreen.onScreenDuration;    
            }
            
            return 0;
        }
    }
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
	}

	void OnDisabled()
	{
	}

	void OnDestroy()
	{
	}
	
	
    public void Activate_VS_Screen()
    {
        int enemyIndex = GlobalPointer.battleManager.nextEnemyIndex;
        // Clamping keeps the index in range: with three names, index 5 loads the last one and -1
        // the first.
        enemyIndex = Mathf.Clamp(enemyIndex, 0, enemyVsScreenResourceName.Length - 1);
        vsScreen = Instantiate(Resources.Load(enemyVsScreenResourceName[enemyIndex], typeof(VS_Screen))) as VS_Screen;

        NGUITools.SetActive(vsScreen.gameObject, false);

        Transform vsTransform = vsScreen.transform;
        vsTransform.parent = transform;
        vsTransform.localPosition = Vector3.zero;
        vsTransform.localRotation = Quaternion.identity;
        vsTransform.localScale = Vector3.one;

        vsScreen.onVSScreenDoneDelegate += Deactivate_VS_Screen;
        vsScreen.Activate_VS_Screen();
	}
	
	public void Deactivate_VS_Screen()
	{
		if (vsScreen)
		{
			// Unsubscribing before destroying keeps the destroyed screen from holding a callback
			// into this manager.
			vsScreen.onVSScreenDoneDelegate -= Deactivate_VS_Screen;
			Destroy(vsScreen.gameObject);
			vsScreen = null;
		}
	}
	
	public bool IsActive()
	{
		return (vsScreen) ? vsScreen.IsActive() : false;
	}
}
