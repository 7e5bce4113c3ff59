/*
 * Drives a reusable prompt dialog. Awake finds the OK, close, text, title, particle and hand
 * children and hides every button under OK. Show then sets the layout, text and icon, turns on one
 * button, and binds the close and confirm handlers. Both handlers clear the battle-wide mask and
 * then run and clear any pending buyCall on BattleUIPackage and MainTownController, so a purchase
 * follow-up fires once whichever button is pressed.
 */
using DG.Tweening;
using SocialPlatform;
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class AllDialog : MonoBehaviour
{

    GameObject enter;
    GameObject close;
    Text content;
    Text title;
    public List<Sprite> btnIcon;
    ParticleSystem effect;
    GameObject hand;
    /// <summary>
    /// These are child names under OK; Show turns on the child with the matching name.
    /// </summary>
    const string sure = "Sure";
    const string buy = "Buy";

    void Awake()
    {
        enter = transform.FindChild("OK").gameObject;
        close = transform.FindChild("Bg/Close").gameObject;
        content = transform.FindChild("Text").GetComponent<Text>();
        title = transform.FindChild("Title").GetComponent<Text>();
        effect = transform.FindChild("Boost_liqu").GetComponent<ParticleSystem>();
        hand = UITools.RecursiveSearch(transform, "Hand").gameObject;
        for (int i = 0; i < enter.transform.childCount; i++)
        {
            enter.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (BaseSingleton<NewGuideController>.Instance != null)
        {
            // The dialog sits 50 units along negative z from the guide or out-game panel. When
            // both exist, the OutGame offset is applied last and wins.
            transform.localPosition = BaseSingleton<NewGuideController>.Instance.transform.localPosition + Vector3.back * 50;
        }

        if (BaseSingleton<OutGame>.Instance != null)
        {
            transform.localPosition = BaseSingleton<OutGame>.Instance.transform.localPosition + Vector3.back * 50;
        }
    }

    Sprite GetIcon(string iconName)
    {
        foreach (var boostItem in btnIcon)
        {
            if (boostItem.name == iconName)
            {
                return boostItem;
            }
        }

        // A missing sprite is logged, and null is returned and assigned as the icon.
        Logger.Error("NotFind ShopItem Iconsprite!![" + iconName + "]");
        return null;
    }

    void SetBuyIcon()
    {
        Image buyIcon = UITools.RecursiveSearch(enter.transform, "BuyIcon").GetComponent<Image>();
        // The confirm button's icon follows the SDK's pay button mode; any other mode keeps the
        // previous sprite.
        switch (BaseSingleton<SDKManager>.Instance.PayButtonType)
        {
            case SDKManager.PayButtonTypeEnum.Buy:
                buyIcon.sprite = GetIcon("lijigoumai");
                break;
            case SDKManager.PayButtonTypeEnum.Select:
                buyIcon.sprite = GetIcon("lijixuangou");
                break;
            case SDKManager.PayButtonTypeEnum.Reward:
                buyIcon.sprite = GetIcon("lijilingqu");
                break;

        }
    }

    public void Show(string content, DialogType type, Action enterCall, BtnType btnType, string _title = "提示", Action closeCall = null, bool isHand = false)
    {
        SetBuyIcon();
        if (BaseSingleton<GameStartContoller>.Instance != null)
        {
            BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(true);
        }
        string showType = null;
        switch (btnType)
        {
            case BtnType.Buy:
                showType = buy;
                break;
            case BtnType.Sure:
                showType = sure;

                // Only a small Sure dialog plays the reward particle and the gift-claim sound.
                if (type == DialogType.SmailDialog)
                {
                    effect.Play();
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.libao_lingqu);
                }
                break;
        }

        // Small dialogs shrink the background to 0.8 and move the title and text down, to y 130
        // and 24 instead of 166.5 and 40.
        transform.FindChild("Bg").localScale = type == DialogType.SmailDialog ? Vector3.one * 0.8f : Vector3.one;
        title.transform.localPosition = type == DialogType.SmailDialog ? Vector3.up * 130 : Vector3.up * 166.5f;
        this.content.transform.localPosition = type == DialogType.SmailDialog ? Vector3.up * 24 : Vector3.up * 40;
        title.text = _title;
        // The first child Text of both the title and the content receives the same string as its
        // parent.
        title.transform.GetChild(0).GetComponent<Text>().text = _title;
        this.content.text = content;
        this.content.transform.GetChild(0).GetComponent<Text>().text = content;
        // Handlers are assigned with = rather than added, so calling Show again replaces the
        // earlier callbacks instead of stacking them.
        UIEventListenerForUGUI.Get(close).onClick = go =>
        {
            if (closeCall != null)
            {
                closeCall();
            }

            if (BaseSingleton<GameStartContoller>.Instance != null)
            {
                BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(false);
            }
            // The close button always closes the dialog through UIManager, after closeCall has
            // run.
            BaseSingleton<UIManager>.Instance.Close();

            if (BaseSingleton<BattleUIPackage>.Instance != null && BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall();
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
            }

            if (BaseSingleton<MainTownController>.Instance != null && BaseSingleton<MainTownController>.Instance.buyCall != null)
            {
                BaseSingleton<MainTownController>.Instance.buyCall();
                BaseSingleton<MainTownController>.Instance.buyCall = null;
            }
        };

        hand.SetActive(isHand);
        // showType stays null only for a BtnType value outside Buy and Sure. The dialog then has
        // no confirm button, although close still works.
        if (showType == null)
        {
            return;
        }
        enter.transform.FindChild(showType).gameObject.SetActive(true);
        UIEventListenerForUGUI.Get(enter.transform.FindChild(showType).gameObject).onClick = go =>
        {
            if (BaseSingleton<GameStartContoller>.Instance != null)
            {
                BaseSingleton<GameStartContoller>.Instance.infoGUI.maskAll.SetActive(false);
            }
            // When enterCall is given, the dialog is not closed here, so that callback must close
            // it if needed.
            if (enterCall != null)
            {
                enterCall();
            }
            else
            {
                BaseSingleton<UIManager>.Instance.Close();
            }

            // Fire-once follow-ups: each callback is cleared right after it runs.
            if (BaseSingleton<BattleUIPackage>.Instance != null && BaseSingleton<BattleUIPackage>.Instance.buyCall != null)
            {
                BaseSingleton<BattleUIPackage>.Instance.buyCall();
                BaseSingleton<BattleUIPackage>.Instance.buyCall = null;
            }

            if (BaseSingleton<MainTownController>.Instance != null && BaseSingleton<MainTownController>.Instance.buyCall != null)
            {
                BaseSingleton<MainTownController>.Instance.buyCall();
                BaseSingleton<MainTownController>.Instance.buyCall = null;
            }
        };

    }

    public enum DialogType
    {
        Normal,
        SmailDialog
    }

    public enum BtnType
    {
        Sure,
        Buy
    }
}
