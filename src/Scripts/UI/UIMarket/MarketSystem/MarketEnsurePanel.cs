/*
 * Confirmation dialog for buying the item that MarketSystemController currently has selected. Each
 * time it is enabled it reads that selection and switches to the big layout for mystery-store
 * items or the small layout for everything else, then copies the title, icon, price, currency
 * markers and either equipment stats or a description into its own MarketItemView. In the small
 * layout, Update keeps the shown total price and the selection's buyItemNum in step with the
 * quantity toolbar. Accepting pops the panel and, unless the selection lacks resources, raises the
 * event that makes the controller send the purchase request.
 */
using UnityEngine;
using OvRes;

public class MarketEnsurePanel : MonoBehaviour
{
    /// <summary>
    /// Name that ShowModual pushes onto the MenuController stack.
    /// </summary>
    public static string MARKET_ENSURE_PANEL_NAME = "MarketEnsurePanel";

    #region 可控组件

    /// <summary>
    /// Quantity picker. updateView resets its range from the selection's canBuyNumber, and in the
    /// small layout Update reads its Number every frame.
    /// </summary>
    public NumbericalToolbar NumberToolbar;

    /// <summary>
    /// Only one of BigContent and SmallContent is active at a time: AsMistrycalStore shows Big,
    /// AsMetrialStore shows Small.
    /// </summary>
    public GameObject BigContent;
    public GameObject SmallContent;

    public GameObject equipInfo;

    public UILabel BigDescription;
    public UILabel SmallDescription;
    public UILabel bagDesc;

    [Header("EquipInfo")]
    public UILabel equipInfoAttack;
    public UILabel equipInfoSkill1;
    public UILabel equipInfoSkill2;

    #endregion
    #region 自动逻辑   不可控
    #region 内部储存数据接口    可访问
    /// <summary>
    /// View inside this dialog that updateView fills from the selected item; in the small layout
    /// Update also rewrites its price label every frame.
    /// </summary>
    public MarketItemView marketItemView;
    public int ID;
    public int itemType;
    public int marketType;
    public int itemID;
    public uint diamondCost;
	public uint goldCost;
	public bool costGold;
    public int buyItemNum;
    #endregion
    #region 内置部分
    internal string text;
    /// <summary>
    /// Points at BigDescription or SmallDescription and doubles as the layout flag that Update and
    /// updateView compare against.
    /// </summary>
    UILabel description;

    /// <summary>
    /// Unit price from the last updateView, in gold or diamonds depending on the selection's
    /// costGold; 0 until the first layout.
    /// </summary>
    private int singleCost = 0;
    #endregion
    #endregion
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Only the small layout multiplies by quantity, e.g. singleCost 150 and Number 3 give a
        // price of "450" and buyItemNum 3.
        if (description == SmallDescription)
        {
            marketItemView.price.text = (NumberToolbar.Number * singleCost).ToString();
            // Written back into the controller's selection so that SendRequst sends this quantity.
            MarketSystemController.GetInstance().SelectedItem.buyItemNum = NumberToolbar.Number;
        }
    }

    void OnEnable()
    {
        // Laying out on every enable lets the same dialog instance show whichever item was
        // selected last.
        initial();
    }

    void AsMistrycalStore()
    {
        BigContent.SetActive(true);
        SmallContent.SetActive(false);
        // description must be assigned before updateView, which writes to it and branches on it.
        description = BigDescription;
        updateView();
    }

    void AsMetrialStore()
    {
        BigContent.SetActive(false);
        SmallContent.SetActive(true);
        description = SmallDescription;
        updateView();
    }
    
    void updateView()
    {
        var _data = MarketSystemController.GetInstance().SelectedItem;
        PKGMETA.ITEM_TYPE _itemType = (PKGMETA.ITEM_TYPE)_data.itemType;
        MarketSystemController.EMarketType _marketType = _data.MarketType;
        this.itemType = (int)_itemType;
        this.marketType = (int)_marketType;

        marketItemView.title.gameObject.SetActive(true);
        // When itemType equals 3, both coin markers are hidden and the RMB marker is shown
        // instead.
        bool withdollar = (_data.itemType == 3);

        // The dialog's costGold follows whether the gold price is nonzero, while the marker choice
        // and singleCost below follow the selection's own costGold flag.
        if (_data.goldCost != 0)
            costGold = true;
        else
            costGold = false;

        if (withdollar)
        {
            marketItemView.moneyTypeGold.SetActive(false);
            marketItemView.moneyTypeDiamond.SetActive(false);
        }
        else
        {
            marketItemView.moneyTypeGold.SetActive(_data.costGold ? true : false);
            marketItemView.moneyTypeDiamond.SetActive(_data.costGold ? false : true);
        }
        //价格取决于选中的type
        singleCost = (int)(_data.costGold ? _data.goldCost : _data.diamondCost);
        // Formatted with group separators, e.g. 12000 shows as "12,000" in an English culture;
        // Update later writes the total without this format.
        marketItemView.price.text = singleCost.ToString("N0");

        marketItemView.title.text = _data.text;
        marketItemView.iconSprite.spriteName = _data.iconSprite.spriteName;
        // Resizes the sprite to its native size after its spriteName has been swapped.
        marketItemView.iconSprite.MakePixelPerfect();
        marketItemView.moneyTypeRMB.SetActive(withdollar ? true : false);

        // Weapons, helmets and armour show the three equipment labels instead of the description,
        // count and bag text.
        if (_data.itemType == (int)PKGMETA.ITEM_TYPE.ITEM_WEAPON
            || _data.itemType == (int)PKGMETA.ITEM_TYPE.ITEM_HELMET
            || _data.itemType == (int)PKGMETA.ITEM_TYPE.ITEM_ARMOUR)
        {
            description.gameObject.SetActive(false);
            marketItemView.numberLabel.gameObject.SetActive(false);
            // Hidden for equipment, but its text is still set after this branch.
            bagDesc.gameObject.SetActive(false);
            equipInfoAttack.gameObject.SetActive(true);
            equipInfoSkill1.gameObject.SetActive(true);
            equipInfoSkill2.gameObject.SetActive(true);
            equipInfoAttack.text = _data.equipProperty;
            equipInfoSkill1.text = _data.equipSkill1;
            equipInfoSkill2.text = _data.equipSkill2;
        }
        else
        {
            bagDesc.gameObject.SetActive(true);
            equipInfoAttack.gameObject.SetActive(false);
            equipInfoSkill1.gameObject.SetActive(false);
            equipInfoSkill2.gameObject.SetActive(false);
            // Only the big layout shows the fixed stack count, because the small layout uses the
            // toolbar instead.
            if (description == BigDescription)
            {
                marketItemView.numberLabel.gameObject.SetActive(true);
                marketItemView.numberLabel.text = _data.buyItemNum.ToString();
            }
            else
            {
                marketItemView.numberLabel.gameObject.SetActive(false);
            }

            // The price turns red when the dialog's own view reports that resources are short.
            if (marketItemView.HasEnoughResource())
            {
                marketItemView.price.color = Color.white;
            }
            else
            {
                marketItemView.price.color = Color.red;
            }

            description.text = _data.description;
        }
        
        // Number of this item type and id already in the bag, shown as "拥有N个" (owned N).
        int number = Growth.PlayerBagManager.GetInstance().GetNumber((PKGMETA.ITEM_TYPE)_data.itemType, _data.itemID);
        bagDesc.text = string.Format("拥有{0}个", number);
        NumberToolbar.Inital(_data.canBuyNumber);        
    }

    void initial()
    {
        var selectedItem = MarketSystemController.GetInstance().SelectedItem;
        // With no selection, the dialog keeps whatever it showed before.
        if (selectedItem != null)
        {
            // Mistycal selections get the big layout; every other market type gets the small one.
            if (selectedItem.MarketType == MarketSystemController.EMarketType.Mistycal)
            {
                AsMistrycalStore();
            }
            else
            {
                AsMetrialStore();
            }
        }
    }
	#region 接口
	public static void ShowModual()
	{
		// Pushed as a modal panel; OnEnable then lays out the current selection.
		MenuController.GetInstance().PushPanel(MARKET_ENSURE_PANEL_NAME, MenuController.PanelMode.Modal);
	}
	#endregion
    #region 事件逻辑
    public void Close()
    {
        MenuController.GetInstance().PopPanel();
        // ACTIVE_ROLE_INFO is raised after the panel is popped.
        EventManager.InvokeEventDelegate("ACTIVE_ROLE_INFO", null);
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayConfirm();
        }
    }
    public void OnClickAccept()
    {
        // The dialog closes before the resource check, so if the check fails the dialog is
        // dismissed and nothing is sent.
        MenuController.GetInstance().PopPanel();

        // Assumes SelectedItem is non-null at this point.
        if (MarketSystemController.GetInstance().SelectedItem.NoEnoughResource()) return;

        //真正的购买逻辑在MarketSystem，目前只是用作跳转
        EventManager.InvokeEventDelegate(MarketSystemController.SEND_PURCHASE_REQUEST, null);
    }
    #endregion
}
