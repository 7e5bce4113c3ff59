/*
 * Holds the name label, sprite and number label that one casino reward entry displays.
 */
using UnityEngine;

public class CasinoRewardItem : MonoBehaviour {

    public UILabel itemName;

    public UISprite itemSprite;

    public UILabel itemNumber;
}
