/*
 * Entry points for buttons. Each method forwards to the MenuController singleton to enter, exit or
 * stack a named menu or panel, or to MenuStateManager. Some also set a shop field first, or store
 * a memento of the menu stacks in DataManager afterwards. Names passed here must match objects
 * registered in MenuController.
 */
using UnityEngine;
using System.Collections;

public class MenuAction : MonoBehaviour {

    /// <summary>
    /// 进入好友排行榜
    /// </summary>
    public void GotoFriendRankMenu()
    {
        MenuController.GetInstance().EnterMenu("FriendRankMenu");
    }

    /// <summary>
    /// 营地
    /// </summary>
    public void GotoCampsiteMenu()
    {
        MenuController.GetInstance().EnterMenu("CampsiteMenu");
    }

    public void AddFriend()
    {
        MenuStateManager.GetInstance().AddFriend();
    }

    public void GotoMarket()
    {
        MenuController.GetInstance().EnterMenu(MarketMenuManager.MARKETMENUNAME);
    }

    public void OpenMarketIndicator()
    {
        MenuController.GetInstance().EnterMenu(MarketMenuManager.MARKETMENUNAME);
        MarketMenuManager.GetInstance().EnterDirectly();
    }

    public void GotoRoleInfoMenu()
    {
        // GetMenu returns null for an unregistered name, so RoleInfoMenu must be registered; the
        // check keeps an already active menu from being entered again.
        if (!MenuController.GetInstance().GetMenu("RoleInfoMenu").activeInHierarchy)
        {
            MenuController.GetInstance().EnterMenu("RoleInfoMenu");
        }
    }

    public void GotoLotteryMenu()
    {
        MenuController.GetInstance().EnterMenu("LotteryMenu");
    }

    public void ShowPropertyInfoMenu()
    {
        MenuController.GetInstance().EnterMenu("PropertyInfoMenu");
    }

    public void GotoGameStartMenu()
    {
        MenuController.GetInstance().EnterMenu("ShopMenu");
        // The memento is taken after EnterMenu, so the saved stacks have ShopMenu on top; the same
        // holds for the other methods that store menuMemento.
        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
    }

    public void BackToMainMenuFromShop()
    {
        MenuController.GetInstance().EnterMenu("NGUIMainMenu");
        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
    }

    public void EnterSettingMenu()
    {
        MenuController.GetInstance().EnterMenu("SettingMenu");
    }

    public void EnterMailMenu()
    {
        // MailMenu is modeless, so the menu underneath keeps its input; BagMenu below is modal and
        // disables colliders beneath it.
        MenuController.GetInstance().PushPanel("MailMenu", MenuController.PanelMode.Modeless);
    }

    public void EnterTaskMenu()
    {
        MenuController.GetInstance().EnterMenu("TaskMenu");
    }

    public void EnterBag()
    {
        MenuController.GetInstance().PushPanel("BagMenu", MenuController.PanelMode.Modal);
    }

    public void EnterStrengthen()
    {
        // The event fires immediately, while the coroutine enters CampsiteMenu one frame later and
        // only then calls SetMode(false).
        StartCoroutine(DelayToEnterStrengthen());
        EventManager.InvokeEventDelegate("EnableAutoSelectBtn", null);
    }

    private IEnumerator DelayToEnterStrengthen()
    {
        // Yielding null resumes on the next frame.
        yield return null;
        MenuController.GetInstance().EnterMenu("CampsiteMenu");
        CampsiteMenuController.SetMode(false);
    }

    public void ExitCurrentMenu()
    {
        MenuController.GetInstance().ExitMenu();
    }

    public void ExitCurrentDialog()
    {
        MenuController.GetInstance().PopPanel();
    }

    public void EnterPurchaseMenu()
    {
        if (!MenuController.GetInstance().GetMenu("PurchaseMenu").activeInHierarchy)
        {
            MenuController.GetInstance().EnterMenu("PurchaseMenu");
        }
        else
        {
            return;
        }
    }

    public void PurchaseGold()
    {
        if (!MenuController.GetInstance().GetMenu("PurchaseMenu").activeInHierarchy)
        {
            // purchaseItemType is 0 here, 1 in PurchaseDiamond and 2 in PurchaseStamina. It is set
            // only when PurchaseMenu is not already active, so a click while the menu is open
            // changes nothing.
            DataManager.GetInstance().shop.purchaseItemType = 0;
            MenuController.GetInstance().EnterMenu("PurchaseMenu");
        }
        else
        {
            return;
        }
    }

    public void PurchaseDiamond()
    {
        if (!MenuController.GetInstance().GetMenu("PurchaseMenu").activeInHierarchy)
        {
            DataManager.GetInstance().shop.purchaseItemType = 1;
            MenuController.GetInstance().EnterMenu("PurchaseMenu");
        }
        else
        {
            return;
        }
    }

    public void PurchaseStamina()
    {
        if (!MenuController.GetInstance().GetMenu("PurchaseMenu").activeInHierarchy)
        {
            DataManager.GetInstance().shop.purchaseItemType = 2;
            MenuController.GetInstance().EnterMenu("PurchaseMenu");
        }
        else
        {
            return;
        }
    }

    public void ShowHandBook()
    {
        MenuStateManager.GetInstance().ShowHandbook();
    }

    public void StartGame()
    {
       MenuStateManager.GetInstance().StartGame();
    }

    public void TestOpenChestClick()
    {
        DataManager.GetInstance().shop.SendGoldPurchaseREQ(5, null);
    }

    public void PopPanel()
    {
        MenuController.GetInstance().PopPanel();
    }

    public void EnterKnightInstituteMenu()
    {
        MenuController.GetInstance().EnterMenu("KnightInstituteMenu");
        DataManager.GetInstance().menuMemento = MenuController.GetInstance().GetMemento();
    }
}
