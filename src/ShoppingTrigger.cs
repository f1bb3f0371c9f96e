/*
 * Marks where a shop can be used: while a non-trigger collider tagged Player is inside, the Buy
 * button shows and SystemManager.m_ShoppingTrigger points here, and ShoppingCanvasShow hands
 * itemsub to ShoppingSentakuManager.
 */
using System.Collections.Generic;
using UnityEngine;

[DisallowMultipleComponent]
public class ShoppingTrigger : MonoBehaviour
{
    public GameObject ShopCharacter;
    public List<ItemSub> itemsub = new List<ItemSub>();

    private void Awake()
    {
        // An object with its own ChatEvent is its own shop character, replacing any value set in
        // the inspector.
        if (gameObject.GetComponent<ChatEvent>() != null)
        {
            ShopCharacter = this.gameObject;
        }
    }

    // ƒXƒ‰ƒCƒ€‚ÉT’¼‚µ‚Ä‚¢‚é¡
    private void OnTriggerEnter(Collider col)
    {
        if (col.isTrigger == false)
        {
            if (col.CompareTag("Player"))
            {
                // ‚Â‚©‚¦‚éƒ{ƒ^ƒ“ON
                SystemManager.Instance.CF2_ChangeButtonVisible_Buy(true);

                SystemManager.Instance.m_ShoppingTrigger = this;                
            }
        }
    }

    // ƒXƒ‰ƒCƒ€‚©‚ço‚½
    private void OnTriggerExit(Collider col)
    {
        if (col.isTrigger == false)
        {
            if (col.CompareTag("Player"))
            {
                // ‚Â‚©‚¦‚éƒ{ƒ^ƒ“OFF
                SystemManager.Instance.CF2_ChangeButtonVisible_Buy(false);

                // Clears the reference regardless of which trigger registered last.
                SystemManager.Instance.m_ShoppingTrigger = null;
            }
        }
    }

    public void ShoppingCanvasShow()
    {
        // Stops game time before the menu is built.
        Time.timeScale = 0;
        SystemManager.Instance.SetDragThreshold_ScrollView();
        ShoppingSentakuManager.Instance.UpdateSentakusiCanvas(itemsub);
    }
}
