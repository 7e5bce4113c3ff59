/*
 * Swaps the required UI2DSprite's sprite to whichever resource entry has a texture name matching
 * the localized text for key, on Start and on each enable, then resizes it pixel-perfect.
 */
using UnityEngine;


[RequireComponent(typeof(UI2DSprite))]
public class SpriteLocalize : MonoBehaviour
{
	public Sprite[]     resource;
	
	public string key;
	
	/// <summary>
	/// The write-only value setter does the same texture-name match directly, without going through
	/// Localization.
	/// </summary>
	public string value
	{
		set
		{
			string sResValue = value;
			foreach (var item in resource)
			{
				if (item == null)
				{ continue; }
				if (item.texture.name == sResValue)
				{
					UI2DSprite sptComp = GetComponent<UI2DSprite>();
					sptComp.sprite2D = item;
					sptComp.MakePixelPerfect();
				}
			}
		}
	}

	void Start()
	{
		OnLocalize();
	}

	void OnEnable()
	{
		OnLocalize();
	}

	void OnLocalize()
	{
		string sValue = Localization.Get(key);
		foreach (var item in resource)
		{
			if (item == null)
			{ continue; }
			if (item.texture.name == sValue)
			{
				UI2DSprite sptComp = GetComponent<UI2DSprite>();
				sptComp.sprite2D = item;
				sptComp.MakePixelPerfect();
			}
		}
	}
}
