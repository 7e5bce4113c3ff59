/*
 * Drives one treasure-box item in a menu. OnEnable resets it to closed, with the reward icon and
 * light hidden. UpdateOpenView fills the icon and count from dataItem, or uses a random
 * placeholder icon when there is none, and fires the Open trigger on the Animator in its
 * hierarchy. Update then reveals the icon and plays the light once boxstate is open and delayTime
 * seconds have passed. uiEnabled latches the reveal, so it runs once per enable.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoxItemView : MonoBehaviour
{
    public enum BoxState
    {
        close,
        open
    }
    public BoxState boxstate = BoxState.close;
    public GameObject openBoxLight;
    public GameObject insideIcon;
    public UILabel numberText;
    public GameObject chestNode;
    public UIButton itemClick;
    internal Item dataItem = null;
    private List<string> randomIconList;

    //延迟时间
    public float delayTime = 0.7f;
    /// <summary>
    /// Counts unscaled seconds since boxstate became open, so the delay still elapses while
    /// Time.timeScale is 0.
    /// </summary>
    private float timer;
    private bool uiEnabled = false;

    private void OnEnable()
    {
        boxstate = BoxState.close;
        uiEnabled = false;
        timer = 0f;
        insideIcon.gameObject.GetComponent<UISprite>().spriteName = string.Empty;
        insideIcon.SetActive(false);
        openBoxLight.SetActive(false);
        openBoxLight.GetComponent<ParticleSystem>().Play(false);

        // Placeholder sprite names for GetRandomIconName when no dataItem is set; the list is
        // rebuilt on every enable.
        randomIconList = new List<string>();
        randomIconList.Add("item_icon_exp_white");
        randomIconList.Add("material5_001_lv2");
        randomIconList.Add("Hero2__0011_icon_hero_lv1");
        randomIconList.Add("Hero2__0007_icon_wuqi_lv1");
        randomIconList.Add("Hero2__0003_icon_horse_lv1");
    }

    private void Update()
    {
        if(boxstate == BoxState.open && uiEnabled == false)
        {
            timer += Time.unscaledDeltaTime;
            if(timer >delayTime)
            {
                insideIcon.SetActive(true);
                openBoxLight.SetActive(true);
                openBoxLight.GetComponent<ParticleSystem>().Play(true);
                uiEnabled = true;
            }
        }
    }

    private void OpenBox()
    {
        // Does nothing once the box is open; otherwise it fires the same Open trigger as
        // UpdateOpenView.
        if(boxstate == BoxState.open)
        {
            return;
        }
        gameObject.GetComponentInChildren<Animator>().SetTrigger("Open");
    }
    private string GetRandomIconName()
    {
        int randomIndex = Random.Range(0, 4);
        return randomIconList[randomIndex];
    }
    public void UpdateOpenView()
    {
        if(dataItem != null)
        {
            // Only items that implement IResDataGetter supply an icon; for other items the sprite
            // keeps whatever name it already had.
            if(dataItem is IResDataGetter)
            {
                string spritename = (dataItem as IResDataGetter).GetIconName();
                insideIcon.GetComponent<UISprite>().spriteName = spritename;
            }

            int temp = dataItem.number;
            // A count of one or less shows no label: 1 shows nothing and 5 shows "5".
            if(temp <= 1)
            {
                numberText.text = string.Empty;
            }
            else
            {
                numberText.text = temp.ToString();
            }
        }
        else
        {
            insideIcon.GetComponent<UISprite>().spriteName = GetRandomIconName();
            numberText.text = string.Empty;
        }

        gameObject.GetComponentInChildren<Animator>().SetTrigger("Open");
    }
}
