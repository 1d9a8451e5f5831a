/*
 * Marker type that FallingProjectileShadowProjector uses to find its child shadow plane.
 */
using UnityEngine;

public class FallingProjectileShadowPlane : MonoBehaviour {
	
}
