/*
 * Calls PoliceHitItemGet on any Item-tagged collider that enters this object's trigger.
 */
using UnityEngine;

public class EnermyCollision : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Item")
        {
            Item item = col.GetComponent<Item>();
            item.PoliceHitItemGet();
        }
    }
}
