/*
 * Each frame, moves this object along world x by the speed from
 * GlobalPointer.gameSpeedManager.GetBackgroundSpeed times the frame time, so it travels at that
 * speed per second.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {

    private Transform cachedTransform;

    void Awake() {
        this.cachedTransform = this.transform;
    }

    void Update() {

        float backgroundSpeed = GlobalPointer.gameSpeedManager.GetBackgroundSpeed();
        float backgroundDeltaX = backgroundSpeed * Time.deltaTime;

        Vector3 infoPos = this.cachedTransform.position;
        infoPos.x += backgroundDeltaX;
        this.cachedTransform.position = infoPos;
    }
}
