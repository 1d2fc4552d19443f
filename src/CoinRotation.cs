/*
 * When a collider tagged "Item" enters this trigger, it plays its itemRotate coin or gem
 * animation, based on the item's type.
 */
using UnityEngine;

public class CoinRotation : MonoBehaviour {

	void OnTriggerEnter(Collider col) {
	    if(col.tag == "Item") {
            Item item = col.GetComponent<Item>();
            if (item.itemRotate != null)
            {
                if(item.typeItem == Item.TypeItem.Coin)
                    item.itemRotate.PlayCoin();
                else if (item.typeItem == Item.TypeItem.Gem)
                    item.itemRotate.PlayGem();
            }
	    }
	}
}
