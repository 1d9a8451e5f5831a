/*
 * Each frame, pins this object's world y to yPosition and leaves x and z unchanged.
 */
using UnityEngine;

public class ForceYPosition : MonoBehaviour {

    public float yPosition;

	void Start () {
	
	}
	
	void Update () {
        Vector3 localPos = this.transform.position;
        localPos.y = this.yPosition;
        this.transform.position = localPos;
	}
}
