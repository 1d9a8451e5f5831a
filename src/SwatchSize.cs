using UnityEngine;

/// <summary>
/// Width of a swatch in world units, read by other level code.
/// </summary>
public class SwatchSize : MonoBehaviour
{	
	// defalt to an arbitrary number
	public float width = 26.59788f;
}
