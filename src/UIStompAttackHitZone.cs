/*
 * The target zone of the stomp minigame, built like the dash zone from a safe collider and a
 * critical collider. testHit returns whether a ray hits the safe collider. Through hitTypeInfo, it
 * also reports whether the ray hits the critical collider.
 */
using UnityEngine;

public class UIStompAttackHitZone : MonoBehaviour {
	public enum UIStompAttackHitType{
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
    
    public bool testHit(Ray hitRay, out UIStompAttackHitType hitTypeInfo){
    	hitTypeInfo = UIStompAttackHitType.None;
    	RaycastHit info;
    	// A critical result counts only after a safe hit. The ray length is capped at 100 units.
    	if(safeHitCollider && safeHitCollider.Raycast(hitRay, out info, 100)){
    		hitTypeInfo = UIStompAttackHitType.SafeZone;
    		
    		if(criticalHitCollider && criticalHitCollider.Raycast(hitRay, out info, 100)){
    			hitTypeInfo = UIStompAttackHitType.CriticalZone;
    		}
    	}
    	
    	bool isHit = false;
    	
    	if(hitTypeInfo != UIStompAttackHitType.None){
    		isHit = true;
    	}
    	
    	return isHit;
    }
    
    public bool isPositionAfterZone(Vector3 position) {
    	return false;
    }
}
