/*
 * Fills an NGUI purchase dialog for one shop entry, setting the price, title and "×count" labels.
 * It binds the Buy button to play the click sound and then run enterCall, or to close the top UI
 * through UIManager when enterCall is null.
 */
using UnityEngine;
using gamedef;
using System;
using UnityEngine.UI;

public class MoneyBuyDialogToNGUI : MonoBehaviour {

    public enum DialogType
    {
        Normal,
        SmailDialog
    }

    GameObject enter;
    UILabel itemCount;
    UILabel title;
    UILabel price;
    void Awake()
    {
        enter = transform.FindChild("Buy").gameObject;
        itemCount = UITools.RecursiveSearch(transform, "ItemCount").GetComponent<UILabel>();
        title = transform.FindChild("Title").GetComponent<UILabel>();
        price = transform.FindChild("Price").GetComponent<UILabel>();
    }

    void Start()
    {
    }


    public void Show(ShopDefine shopDef, Action enterCall, string _title = "提示", Action closeCall = null)
    {
        price.text = ShopController.GetItemPrice(shopDef).ToString();
        title.text = _title;
        itemCount.text = "×" + shopDef.Count;

        // Assigning onClick replaces the previous handler, so repeated Show calls never stack
        // callbacks.
        UIEventListener.Get(enter).onClick = go =>
        {
            BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.Click_button);
            if (enterCall != null)
            {
                enterCall();
            }
            else
            {
                BaseSingleton<UIManager>.Instance.Close();
            }
        };
    }
}
