/*
 * Opens the shop choice canvas with this object's itemsub list and sets ShopCharacter as
 * SystemManager's shop character, unless a child EatTrigger still has its collider enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CafeOrder : MonoBehaviour {
    public GameObject ShopCharacter;
    public List<ItemSub> itemsub = new List<ItemSub>();   
    public void OrderStart () {
        EatTrigger EatScript = GetComponentInChildren<EatTrigger>();
        //食事中だったら処理を中断
        if (EatScript != null && EatScript.GetComponent<Collider>().enabled) {
            return;
        }

        ShoppingCanvasShow();
        SystemManager.Instance.m_ShopCharacter = ShopCharacter;
    }
    public void ShoppingCanvasShow() {
        ShoppingSentakuManager.Instance.UpdateSentakusiCanvas(itemsub);
    }
}
