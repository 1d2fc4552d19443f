/*
 * Sets isCollision once the object tagged "Player" reaches or passes this object's z position. The
 * player is looked up lazily, and the check is skipped on the frame it is found. This script never
 * resets the flag.
 */
using UnityEngine;

public class ColliderSpawnCheck : MonoBehaviour {
    public bool isCollision = false;
    public GameObject headParent = null;
	public string nameColliderHit;
    public bool checkByName = false;
    public bool checkByTag = false;
    public float nextPos = 0.0f;
    private GameObject player;

    public void Update (){
        if(player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            return;
        }
        
        if (player.transform.position.z >= transform.position.z)
        {
            isCollision = true;
        }
    }
}
