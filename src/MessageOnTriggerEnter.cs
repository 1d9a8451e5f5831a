/*
 * Forwards Unity's OnTriggerEnter to the handler in onTriggerEnter; with no handler assigned, the
 * event is ignored.
 */
using UnityEngine;

public class MessageOnTriggerEnter : MonoBehaviour {

	public delegate void OnTriggerEnterDelegate(Collider other);
    public OnTriggerEnterDelegate onTriggerEnter;

    void OnTriggerEnter(Collider other) {
        if(this.onTriggerEnter != null)
            this.onTriggerEnter(other);
    }
}
