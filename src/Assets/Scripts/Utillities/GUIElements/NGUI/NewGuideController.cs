/*
 * Runs the in-battle tutorial steps on NGUI. While enabled it listens to
 * GlobalEvent.NewGuideCallback. Each callback increments NewGuideID, fetches that step and calls
 * SetGuide. SetGuide lifts the named battle button under this object, shows the hand and the text,
 * and hooks the button's press or click. The first use restores the button, resumes time and hides
 * the overlay. Only steps flagged IsBattle are handled, and a step does not chain into the next
 * one: the following trigger has to fire.
 */
using gamedef;
using UnityEngine;
using System;
using SocialPlatform;

public class NewGuideControllerNGUI : BaseSingleton<NewGuideControllerNGUI>
{	
	private GameObject background;
	private UILabel desc;
    /// <summary>
    /// Parent and sprite depth written back onto the guided button when it is released.
    /// </summary>
    private Transform historyParent;
    private int depth;

    private UIEventListener.VoidDelegate buttonEvent;

	void Awake () 
    {
        desc = UITools.RecursiveSearch(this.transform,"Text").GetComponent<UILabel>();
        background = UITools.RecursiveSearch(this.transform,"Background").gameObject;
	}

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled controller ignores
        // triggers. Re-enabling does not stack handlers.
        GlobalEvent.NewGuideCallback += NewGuideCallback;
    }

    void OnDisable()
    {
        GlobalEvent.NewGuideCallback -= NewGuideCallback;
    }

    void SetGuide(NewGuideDefine def)
    {

        GameObject uiObject = GameObject.Find(def.UIName);

        if (uiObject == null)
        {
            Logger.Error("NotFind" + def.UIName + "InThisGame!!");
            return;
        }

        Transform ui_panel = uiObject.transform;

        if (def.IsBattle)
        {
            if (def.UIButton != string.Empty)
            {
                Transform button=null;
                // For "Grid" the target is the Grid's third child (index 2). It gets a UIPanel at
                // depth 55 so it renders on its own panel; AddMissingComponent reuses an existing
                // panel.
                if (def.UIButton == "Grid")
                {
                    button = UITools.RecursiveSearch(ui_panel, def.UIButton);
                    button = button.GetChild(2);
                    NGUITools.AddMissingComponent<UIPanel>(button.gameObject).depth = 55;
                }
                else
                {
                    button = UITools.RecursiveSearch(ui_panel, def.UIButton);

                    if (def.UIButton == "SkillButton")
                    {
                        // The skill button gets its own UIPanel at depth 12, which the press
                        // handler destroys again.
                        button.gameObject.AddComponent<UIPanel>();
                        button.GetComponent<UIPanel>().depth = 12;
                    }

                    button.localPosition = new Vector3(button.localPosition.x, button.localPosition.y, 0);
                    button.GetComponent<UISprite>().depth =25;
                    depth = button.GetComponent<UISprite>().depth;
                    button.SetAsLastSibling();
                }

                // The button stays inactive while it is reparented and hooked, and is reactivated
                // once the handler is in place.
                button.gameObject.SetActive(false);

                historyParent = button.parent;
                button.SetParent(this.transform);                
                
                UITools.AddChild(NewGuideHandle.Instance.gameObject, button, 1);
                NewGuideHandle.Instance.gameObject.SetActive(true);

                UISprite s = NewGuideHandle.Instance.hand.GetComponent<UISprite>();
                // The hand sprite at depth 29 draws above the button sprite at depth 25.
                s.depth = 29;

                // Buttons with a UIEventTrigger are released on press; others are released by
                // wrapping their UIEventListener click.
                UIEventTrigger item = button.GetComponent<UIEventTrigger>();
                if (item != null)
                {
                    // The final true makes the delegate one-shot, so NGUI removes it after the
                    // first press.
                    EventDelegate.Add(item.onPress, () =>
                    {
                        button.gameObject.SetActive(false);

                        // Resumes the game frozen by NewGuideTrigger.
                        Time.timeScale = 1;

                        if (button.gameObject.name == "SkillButton")
                        {
                            UnityEngine.Object.Destroy(button.GetComponent<UIPanel>());
                        }

                        button.SetParent(historyParent);
                        button.GetComponent<UISprite>().depth = depth;
                        transform.SetAsLastSibling();
                        background.gameObject.SetActive(false);
                        
                        // The first child is the overlay root that NewGuideCallback shows; hiding
                        // it ends the step.
                        transform.GetChild(0).gameObject.SetActive(false);
                        
                        button.gameObject.SetActive(true);
                        NewGuideHandle.Instance.gameObject.SetActive(false);
                    }, true);
                }
                else
                {
                    // The previous onClick is kept so the wrapper can restore it and then call it,
                    // so the button's normal action still happens once.
                    UIEventListener.VoidDelegate temp = UIEventListener.Get(button.gameObject).onClick;
                    UIEventListener.Get(button.gameObject).onClick = (go1) =>
                    {
                        button.gameObject.SetActive(false);

                        Time.timeScale = 1;

                        button.SetParent(historyParent);
                        UISprite s1 = button.GetComponent<UISprite>();

                        // Only the Grid child lacks a sprite here. It loses its temporary UIPanel
                        // and returns to sibling index 2, where it was taken from.
                        if (s1 != null)
                        {
                            s1.depth = depth;
                            transform.SetAsLastSibling();
                        }
                        else
                        {
                            UnityEngine.Object.Destroy(button.GetComponent<UIPanel>());
                            button.SetSiblingIndex(2);
                        }

                        UIEventListener.Get(button.gameObject).onClick = temp;
                        temp(go1);
                        button.gameObject.SetActive(true);
                        
                        background.gameObject.SetActive(false);
                        
                        transform.GetChild(0).gameObject.SetActive(false);
                        
                        NewGuideHandle.Instance.gameObject.SetActive(false);
                    };
                }

                button.gameObject.SetActive(true);
            }

            if (def.Desc != string.Empty)
            {
                desc.text = def.Desc;
                background.SetActive(true);
            }

            else
            {
                background.SetActive(false);
            }
        }
    }

    void NewGuideCallback(NewGuideTrigger.NewGuideType type)
    {
        if (type == NewGuideTrigger.NewGuideType.Skill)
        {
            // A skill step fills energy to maximum so the skill can be used at once.
            MainCharacter.GetInstance().BoostController.ChangeEnergy(MainCharacter.GetInstance().BoostController.maxEnergy);
        }

        transform.GetChild(0).gameObject.SetActive(true);

        LocalMode.Instance.NewGuideID++;

        // Step 13 is never shown: the ID moves straight on to 14 and the overlay is hidden. For
        // example, an ID of 12 becomes 13, then 14, and the method returns.
        if (LocalMode.Instance.NewGuideID == 13)
        {
            LocalMode.Instance.NewGuideID++;
            transform.GetChild(0).gameObject.SetActive(false);
            return;
        }

        NewGuideDefine def = NewGuideConfigHelper.Instance.Get(LocalMode.Instance.NewGuideID);
        SetGuide(def);
    }

}
