/*
 * Relays all six of Unity's trigger and collision callbacks on this object to public delegate
 * fields, so other code can react to this object's physics contacts by assigning handlers. Each
 * callback checks its delegate for null and does nothing when it is unset.
 */
using UnityEngine;

public class PhysicsDelegate : MonoBehaviour {

    public delegate void TriggerDelegate(Collider other);
    public TriggerDelegate onTriggerEnter;
    public TriggerDelegate onTriggerStay;
    public TriggerDelegate onTriggerExit;

    /// <summary>
    /// Collision handlers receive Unity's Collision with contact details, while trigger handlers
    /// receive only the other Collider.
    /// </summary>
    public delegate void CollisionDelegate(Collision collisionInfo);
    public CollisionDelegate onCollisionEnter;
    public CollisionDelegate onCollisionStay;
    public CollisionDelegate onCollisionExit;

    void OnTriggerEnter(Collider other) {
        if(this.onTriggerEnter != null)
            this.onTriggerEnter(other);
    }
    void OnTriggerStay(Collider other) {
        if(this.onTriggerStay != null)
            this.onTriggerStay(other);
    }
    void OnTriggerExit(Collider other) {
        if(this.onTriggerExit != null)
            this.onTriggerExit(other);
    }

    void OnCollisionEnter(Collision collision) {
        if(this.onCollisionEnter != null)
            this.onCollisionEnter(collision);
    }
    void OnCollisionStay(Collision collision) {
        if(this.onCollisionStay != null)
            this.onCollisionStay(collision);
    }
    void OnCollisionExit(Collision collision) {
        if(this.onCollisionExit != null)
            this.onCollisionExit(collision);
    }
}
