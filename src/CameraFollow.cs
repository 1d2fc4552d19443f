using UnityEngine;

/// <summary>
/// Keeps the race camera behind and above its target, and shakes it on a barrier hit.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Inst;

    public Transform target;
    public Vector3 offset = new Vector3(0.0f, 3.0f, -6.0f);
    public float shakeTime = 0.3f;
    public float shakeRange = 0.1f;

    private float mShakeLeft;

    void Awake()
    {
        Inst = this;
    }

    void LateUpdate()
    {
        // No target until MainScript.StartRacer sets the player.
        if (target == null) return;

        Vector3 v = target.position + offset;
        if (mShakeLeft > 0.0f)
        {
            mShakeLeft -= Time.deltaTime;
            v += new Vector3(Random.Range(-shakeRange, shakeRange), Random.Range(-shakeRange, shakeRange), 0.0f);
        }
        transform.position = v;
    }

    public void ActiveShake()
    {
        mShakeLeft = shakeTime;
    }

    public void Reset()
    {
        mShakeLeft = 0.0f;
    }
}
