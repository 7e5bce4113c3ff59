/*
 * Holds a current language string and shows its display name on a label, toggling between English
 * and Chinese on request. Setting Language notifies onClickBox with the new value and then
 * refreshes the label.
 */
using System;
using UnityEngine;

public class LanguageBox : MonoBehaviour
{
    public UILabel label;

    public Action<string> onClickBox;

    private string language;

    public string Language
    {
        get { return language; }
        // Every assignment fires onClickBox first and then rewrites the label, even when the value
        // is unchanged.
        set
        {
            language = value;
            if(onClickBox != null)
            onClickBox(language);
            UpdateLabel();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ChangeCurrentLanguage()
    {
        GameDebug.Log("ChangeCurrentLanguage");
        // Only an exact "English" switches to Chinese; Chinese, null or any other value switches
        // to English.
        if (language == "English")
        {
            Language = "Chinese";
        }
        else
        {
            Language = "English";
        }
    }

    private void UpdateLabel()
    {
        label.text = GetDisplayName(Language);
    }


    private string GetDisplayName(string s)
    {
        if (s == "Chinese")
        {
            return "简体中文";
        }
        else if (s == "English")
        {
            return "English";
        }
        else
        {
            GameDebug.LogWarning("unknown language");
            return string.Empty;
        }
    }
}
