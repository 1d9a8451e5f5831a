/*
 * One target zone of the dash minigame, made of a safe collider with a critical collider inside
 * it. testHit ray-casts against both colliders. isXPositionAfterZone lets the minigame detect that
 * its thumb has moved past the zone.
 */
using UnityEngine;

public class UIDashAttackHitZone : MonoBehaviour {
	public enum UIDashAttackHitType{
		None,
		SafeZone,
		CriticalZone
	}
	
	public BoxCollider safeHitCollider;
	
	public BoxCollider criticalHitCollider;

    // Use this for initialization
    void Start () {}
    
    // Update is called once per frame
    void Update () {}
    
    public bool testHit(Ray hitRay, out UIDashAttackHitType hitTypeInfo){
    	hitTypeInfo = UIDashAttackHitType.None;
    	RaycastHit info;
    	// The critical collider is tested only after a safe hit, so a ray that passes through the
    	// critical collider alone counts as a miss. Rays are limited to 100 units.
    	if(safeHitCollider && safeHitCollider.Raycast(hitRay, out info, 100)){
    		hitTypeInfo = UIDashAttackHitType.SafeZone;
    		
    		if(criticalHitCollider && criticalHitCollider.Raycast(hitRay, out info, 100)){
    			hitTypeInfo = UIDashAttackHitType.CriticalZone;
    		}
    	}
    	
    	bool isHit = false;
    	
    	if(hitTypeInfo != UIDashAttackHitType.None){
    		isHit = true;
    	}
    	
    	return isHit;
    }
    
    public bool isXPositionAfterZone(float xPosition) {
    	Vector3 zoneCenter = safeHitCollider.bounds.center;
    	// This is the right edge in world space. A center of 5 and a width of 2 give 6, so any x
    	// above 6 is after the zone.
    	float rightBoundary = zoneCenter.x + safeHitCollider.bounds.size.x/2;
    	
    	bool isAfter = false;
    	
    	if(rightBoundary < xPosition) {
    		isAfter = true;
    	}
    	
    	return isAfter;
    }
}
