/*
 * Makes a background swatch a kinematic trigger, logs an error if it is on the wrong layer, and
 * lets isAlive switch its whole hierarchy on or off.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class SwatchBasicLife : MonoBehaviour
{
	// cache this when spawn/despawn
    [HideInInspector]
    public Transform cachedTransform;

	private bool _isAlive = false;
	
	public bool isAlive
	{
		get
		{
			return _isAlive;
		}
		set
		{
			// Only a real change toggles the hierarchy, so setting the same value twice does
			// nothing. The field starts false without deactivating anything.
			if (value != _isAlive)
			{
				_isAlive = value;

				if (!value)
				{
                    gameObject.SetActiveRecursively(false);
				}
				else
				{
                    gameObject.SetActiveRecursively(true);
				}
			}
		}
	}

	void Awake()
	{
        cachedTransform = transform;

        rigidbody.isKinematic = true;
        collider.isTrigger = true;
        
        if (gameObject.layer != LayerMask.NameToLayer(GlobalValues.backgroundLayerName))
        {
            Debug.LogError("Background swatch need to be in the \"" + GlobalValues.backgroundLayerName + "\" layer");
        }
	}
}   
