/*
 * Drives one card in the draw grid: it flips the card up or down with a two-stage scale tween and,
 * when face up, shows the reward's name, icon and count from the item, equipment or actor tables.
 * A click on any card asks LuckDrawController for the winning entry and swaps that entry's card
 * into the clicked slot. It then opens that card, locks all cards and raises the controller's card
 * event so the rest get revealed.
 */
using DG.Tweening;
using gamedef;
using System;
using UnityEngine;

public class LuckDrawItem : MonoBehaviour
{
    UILabel itemName;
    UILabel count;
    UISprite icon;

    Transform front;
    /// <summary>
    /// Shown on a card once its entry has been granted; LuckDrawController also switches it on.
    /// </summary>
    public Transform buySuccess;
    Transform effect;

    void Awake()
    {
        front = transform.FindChild("Front");
        itemName = front.FindChild("Name").GetComponent<UILabel>();
        count = front.FindChild("Count").GetComponent<UILabel>();
        icon = front.FindChild("Icon").GetComponent<UISprite>();
        effect = transform.FindChild("Effect");
        buySuccess = transform.FindChild("BuySuccess");
    }

    void Start()
    {
        // Starts face down with no effect; Show's tween turns the front on after its first stage.
        front.gameObject.SetActive(false);
        effect.gameObject.SetActive(false);
        UIEventListener.Get(gameObject).onClick = OnClickCard;
    }

    public void Show(LuckDrawDefine def)
    {
        // The fields are filled in the tween callback, so the details appear at the moment the
        // front is shown.
        OpenCard(delegate()
        {
            // Uses the same lookup order as SaveDataAllItems: item, then equipment, then actor.
            // The count is set even when none match.
            ItemDefine item = ItemConfigHelper.Instance.Get(def.LinkID);
            count.text = "X" + def.Count.ToString();
            if (item != null)
            {
                icon.spriteName = item.IconName;
                itemName.text = item.Name;
                return;
            }
            EquipLevelDefine equip = EquipLevelConfigHelper.Instance.Get(def.LinkID.ToString());
            if (equip != null)
            {
                icon.spriteName = equip.IconName;
                itemName.text = equip.Name;
                return;
            }
            ActorDefine actorDef = ActorConfigHelper.Instance.Get(def.LinkID);
            if (actorDef != null)
            {
                icon.spriteName = actorDef.HeadIcon;
                itemName.text = actorDef.Name;
            }
        });
    }

    public void OpenCard(Action call = null)
    {
        // Grows to 1.5 over 0.3 s, then bounces back to 1.0 over 0.3 s; the callback, effect and
        // front are applied at the peak.
        transform.DOScale(1.5f, 0.3f).SetEase(Ease.Linear).OnComplete(delegate()
        {
            transform.DOScale(1.0f, 0.3f).SetEase(Ease.OutBounce);
            if (call != null)
            {
                call();
            }
            effect.gameObject.SetActive(true);
            effect.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            front.gameObject.SetActive(true);
        });
    }

    public void CloseCard()
    {
        // Same shape at 0.2 s per stage, hiding the front and effect at the peak.
        transform.DOScale(1.5f, 0.2f).SetEase(Ease.Linear).OnComplete(delegate()
        {
            transform.DOScale(1.0f, 0.2f).SetEase(Ease.OutBounce);
            front.gameObject.SetActive(false);
            effect.gameObject.SetActive(false);
        });
    }

    void OnClickCard(GameObject go)
    {
        // The winner is fixed by GetRate whichever card was clicked; the click only decides where
        // it appears.
        LuckDrawDefine item = BaseSingleton<LuckDrawController>.Instance.GetItem();
        Transform trans = null;
        foreach (Transform t in BaseSingleton<LuckDrawController>.Instance.grid)
        {
            if (t.name == item.ID.ToString())
            {
                // Swapping sibling indices moves the winning card into the clicked slot; if the
                // clicked card is the winner, the swap changes nothing.
                int i = t.GetSiblingIndex();
                t.SetSiblingIndex(go.transform.GetSiblingIndex());
                go.transform.SetSiblingIndex(i);
                trans = t;
                break;
            }
        }
        BaseSingleton<LuckDrawController>.Instance.grid.GetComponent<UIGrid>().Reposition();
        LuckDrawItem tb = trans.GetComponent<LuckDrawItem>();
        BaseSingleton<LuckDrawController>.Instance.currentDef = item;
        tb.OpenCard();
        tb.buySuccess.gameObject.SetActive(true);
        BaseSingleton<LuckDrawController>.Instance.CloseCardClick();
        // After the swap this equals the clicked card's original index.
        BaseSingleton<LuckDrawController>.Instance.itemIndex = trans.GetSiblingIndex();

        // Raised last so currentDef and itemIndex are set before _OnClickCard uses them.
        BaseSingleton<LuckDrawController>.Instance.DispatchOnClickCard();
    }
}
