/*
 * Keeps this object rotated to face the same way as TargetCam's forward axis, applied in Start,
 * every Update and just before each render, and can destroy the object once DestroyDt seconds have
 * built up in DuringTime.
 */
using UnityEngine;

public class BillboardScript : MonoBehaviour {
    public GameObject TargetCam = null;
    public float DestroyDt = 0;
    private float DuringTime = 0;
    void Start() {
        DuringTime = 0.0f;
        if( null != TargetCam) {
            this.gameObject.transform.rotation = Quaternion.LookRotation(TargetCam.transform.forward);
        }
    }

    public void SetDestroyTime(float dt)
    {
        DestroyDt = dt;
    }

    void Update()
    {
        DuringTime += Time.deltaTime;
        if ((TargetCam != null))
        {
            this.gameObject.transform.rotation = Quaternion.LookRotation(TargetCam.transform.forward);
        }

        // A DestroyDt of zero or less turns self-destruction off. For example, SetDestroyTime(2)
        // removes the object once about two seconds of Update time have passed.
        if ((DestroyDt > 0) && (this.gameObject != null) && (DuringTime >= DestroyDt))
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    void OnWillRenderObject() {
        if (TargetCam != null) {
            this.gameObject.transform.rotation = Quaternion.LookRotation(TargetCam.transform.forward);
        }
    }

}
