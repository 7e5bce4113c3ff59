/*
 * Draws an immediate-mode options screen with a language toolbar and a back button. OnEnable fills
 * the localized strings once per enable, and OnGUI uses them on each GUI pass.
 */
using UnityEngine;

public class OptionMenu : MonoBehaviour
{
    public GUISkin menuSkin;

	private int languageSelected;

	private string optionsText;
	private string backText;
	private string backTipText;
	private string languageText;
	private string[] languages;

    void OnEnable()
    {
        OnLocalize();
    }

	void OnLocalize ()
	{
		this.optionsText = Localization.Get ("Options");
		this.backText = Localization.Get("Back");
		this.backTipText = Localization.Get("BackTip");
		this.languageText = Localization.Get("Language");
		
		// Toolbar index 0 is the English entry and 1 the Chinese one; OnGUI maps the index back in
		// the same order.
		this.languages = new string[] {Localization.Get("English"), Localization.Get("Chinese")};
	}

    void OnGUI()
    {
        GUI.skin = this.menuSkin;

        // A 1000 by 600 area centered on screen, e.g. at (460, 240) on 1920 by 1080.
        GUILayout.BeginArea(new Rect((Screen.width - 1000) / 2, (Screen.height - 600) / 2, 1000, 600));

		GUILayout.Label(this.optionsText, "LabelCenter");
        
        GUILayout.Space(20);
        
        GUILayout.BeginHorizontal();

		GUILayout.Label(this.languageText);
	
	
		int selected = this.languageSelected;
		this.languageSelected = GUILayout.Toolbar(this.languageSelected, this.languages);
	
		// The language is set only when the toolbar choice changed during this pass.
		if(this.languageSelected != selected)
		{
			if(languageSelected == 0)
			{
				Localization.language = "English";
			} else 
			{
				Localization.language = "Chinese";
			}
		}
		
		
		
        GUILayout.EndHorizontal();

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(20, Screen.height - 120, 200, 100));

		if (GUILayout.Button(new GUIContent(this.backText, this.backTipText)))
		{
			MenuController.GetInstance().ExitMenu();
		}

        GUILayout.FlexibleSpace();
        
        GUILayout.EndArea();

        // GUI.tooltip holds the tooltip of the hovered control, here the back button's tip.
        GUI.Label(new Rect(20, Screen.height - 100, Screen.width - 40, 20), GUI.tooltip, "LabelCenter");

        // Resetting the skin keeps other OnGUI code from drawing with this menu's skin.
        GUI.skin = null;
    }
}
