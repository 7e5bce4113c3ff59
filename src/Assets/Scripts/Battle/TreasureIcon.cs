/*
 * Holds an icon's button, sprite, count label and resource data getter.
 */
using UnityEngine;

public class TreasureIcon : MonoBehaviour 
{
	public UIButton button;
	public UISprite icon;
	public UILabel numberText;
	internal IResDataGetter dataPointer;
}
