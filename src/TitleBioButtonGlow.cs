using UnityEngine;

/// <summary>
/// Sets the glow's alpha to fully visible or invisible from the new-bio flag.
/// </summary>
public class TitleBioButtonGlow : MonoBehaviour
{
    private UIWidget glowWidget;


	// Use this for initialization
	void Awake ()
    {
        glowWidget = GetComponent<UIWidget>();

	}

    void OnEnable()
    {
        // Read only on enable, so changes to the flag show up the next time the object is enabled.
        if (glowWidget)
        {
            Color currentColor = glowWidget.color;

            currentColor.a = GlobalPointer.userDataManager.displayNewBioAuraIndex >= 0 ? 1.0f : 0.0f;

            glowWidget.color = currentColor;
        }


    }

    void OnDisable()
    {
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
