/*
 * When a coin or gem item enters this trigger, starts that item's UseAbsorb coroutine toward this
 * object; other item types are ignored.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Item")
        {
            Item item = col.GetComponent<Item>();
            if ( 
                item.typeItem == Item.TypeItem.Coin ||
                item.typeItem == Item.TypeItem.Gem
                )
            {
                item.StartCoroutine(item.UseAbsorb(this.gameObject));
            }
        }
    }
}
