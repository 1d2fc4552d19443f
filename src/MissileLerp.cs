/*
 * After SetPos, eases the missile toward a point 20 units lower on z than the given position, at
 * height -0.5. An Enermy-tagged trigger destroys it, and so does DestroyLater once time seconds
 * have passed.
 */
using UnityEngine;

public class MissileLerp : MonoBehaviour
{
    bool bMove;
    public float time = 4f;
    Vector3 vSrcPos = Vector3.zero;
    Vector3 vDstPos = Vector3.zero;

    void Start()
    {
        
    }
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Enermy")
        {

            Destroy(this.gameObject);
        }
        
    }
    public void SetPos(Vector3 vPos)
    {
        vSrcPos = vPos;
        vDstPos = vSrcPos;
        vDstPos.z -= 20.0f;
        vDstPos.y = -0.5f;
        bMove = true;
    }
    public void DestroyLater()
    {
        Destroy(this.gameObject, this.time);
    }
    void Update()
    {
        if(transform && bMove)
        {
            // Moving 0.5*deltaTime of the remaining distance each frame (0.5% at 100 fps) slows
            // the missile as it gets near the target.
            transform.position = Vector3.Lerp(transform.position, vDstPos, 0.5f*Time.deltaTime);
        }
    }
}
