/*
 * Handles the shared top-bar buttons of the main menu: player info, billboard, stamina, gold,
 * diamond and mail, each opening a panel or menu through MenuController. Panel pushes and menu
 * entries are deferred through coroutines that wait the given number of seconds, 0 at every call
 * here. The stamina purchase reply arrives as a network message: Start registers BuyStaminaReply
 * for that command and OnDestroy removes it, and on success the reply updates diamonds, remaining
 * purchases and stamina, then shows a success tip with a sound.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PKGMETA;

public class MainMenuController : MonoBehaviour
{
    const string MAIN_MENU_BOTTOM = "MainMenuBottom";

    public bool showReconnectButton = true;
    void Start()
    {
        NetworkManager.Instance.AddMsgReceiver((int)PKGMETA.CMD_CODE.CSBUYHPRSP, BuyStaminaReply);
    }

    void OnDestroy()
    {
        NetworkManager.Instance.RemoveMsgReceiver((int)PKGMETA.CMD_CODE.CSBUYHPRSP, BuyStaminaReply);
    }
    public void ClickOnInfoBtn()
    {
        MenuController.GetInstance().PushPanel("RoleInfoSNS", MenuController.PanelMode.Modal);
        // The panel is pushed first so that GetPanel can return it and the player's own info can
        // be assigned straight after.
        RoleinfoMenuSNS roleInfoCtrl = MenuController.GetInstance().GetPanel("RoleInfoSNS").GetComponent<RoleinfoMenuSNS>();
        roleInfoCtrl.RoleInfoData = PlayerCharacters.Instance.OwnerInfor;
    }

    IEnumerator setRoleInfo()
    {
        yield return null;
        RoleinfoMenuSNS roleCtrl = UnityEngine.Object.FindObjectOfType<RoleinfoMenuSNS>();
        if (roleCtrl != null)
        {
            roleCtrl.RoleInfoData = PlayerCharacters.Instance.OwnerInfor;
        }
    }
    
    public void ClickMainBillboard()
    {
        BillboardHelper.Instance.ShowBillboard(false, true);
    }

    public void ClickOnStamina()
    {
        // At 100 stamina or more a "StaminaFull" tip is shown instead of starting a purchase; for
        // example 100 shows the tip, 99 goes on to PurchaseStamina.
        if(PlayerCharacters.Instance.stamina.StaminaData >= 100)
        {
            TipsWindow.TipWindowArgs windowData = new TipsWindow.TipWindowArgs();
            windowData.title = Localization.Get("StaminaFull");
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", windowData, 260, null, null);
        }
        else
        {
            MenuStateManager.GetInstance().PurchaseStamina();
        }
      
    }

    public void ClickOnGold()
    {
        // UseOldMarket picks between the two shop screens; the old one is told what to show
        // through purchaseItemType, 0 here for gold and 1 in ClickOnDiamond, the new one through
        // JumpToStore.
        if (MarketSystemController.UseOldMarket)
        {
            PushMenuPanel(MarketMenuManager.MARKETMENUNAME, false);
            DataManager.GetInstance().shop.purchaseItemType = 0;
        }
        else
        {
            PushMenuPanel(MarketSystemController.MARKETSYSTEMNAME, false);
            MarketSystemController.JumpToStore(MarketSystemController.EMarketType.Gold);
        }
    }
    public void ClickOnDiamond()
    {
        if (MarketSystemController.UseOldMarket)
        {
            PushMenuPanel(MarketMenuManager.MARKETMENUNAME, false);
            DataManager.GetInstance().shop.purchaseItemType = 1;
        }
        else
        {
            PushMenuPanel(MarketSystemController.MARKETSYSTEMNAME, false);
            MarketSystemController.JumpToStore(MarketSystemController.EMarketType.Diamond);
        }
    }

    public void ClickOnMail()
    {
        PushMenuPanel("MailMenu", false);
    }

    /// <summary>
    /// When the target menu is inactive and animation is requested, the switch happens only if a
    /// current menu exists and is active; otherwise nothing is entered. In every other case the
    /// menu is entered directly through the coroutine.
    /// </summary>
    void EnterMenu(string name, bool needHideRoleinfo, bool needPlayAnimation)
    {
        if (!MenuController.GetInstance().GetMenu(name).activeInHierarchy && needPlayAnimation)
        {
            GameObject currentMenu = MenuController.GetInstance().GetCurrentMenu();

            if (currentMenu != null && currentMenu.activeInHierarchy)
            {
                StartCoroutine(EnterNextMenu(name, 0, needHideRoleinfo));
            }
        }
        else
        {
            StartCoroutine(EnterNextMenu(name, 0,needHideRoleinfo));
        }
    }

    void PushMenuPanel(string name, bool needPlayAnimation)
    {
        GameObject currentMenu = MenuController.GetInstance().GetCurrentMenu();

        if (currentMenu && currentMenu.activeInHierarchy && needPlayAnimation)
        {
            StartCoroutine(PushNextMenuPanel(name, 0));
        }
        else
        {            
            StartCoroutine(PushNextMenuPanel(name, 0));
        }
    }

    void PlayEnterAni()
    {
    }
    
    IEnumerator EnterNextMenu(string name,float time,bool needHideRoleInfo = true)
    {
        yield return new WaitForSeconds(time);
        // needHideRoleInfo defaults to true, so the role info bar is hidden before the switch
        // unless a caller opts out.
        if(needHideRoleInfo)
        {
            EventManager.InvokeEventDelegate("DEACTIVE_ROLE_INFO");
        }
        
        MenuController.GetInstance().EnterMenu(name);
    }
    IEnumerator PushNextMenuPanel(string name, float time)
    {
        yield return new WaitForSeconds(time);
        MenuController.GetInstance().PushPanel(name, MenuController.PanelMode.Modeless);
    }
    void ReadyTobuyWindowOkClick()
    {
        // Sends a request to buy one stamina purchase; the outcome comes back through
        // BuyStaminaReply.
        DataManager.GetInstance().shop.SendStaminaPurchase(1);
    }

    private bool BuyStaminaReply(PKGMETA.SCPkg package)
    {
        // iRet 0 means success; any other code is passed to ErrorMsgHandler and the handler
        // returns false.
        if (package.stBody.stBuyHPRsp.iRet == 0)
        {
            PlayerCharacters.Instance.PlayerBag.RoleDiamond = package.stBody.stBuyHPRsp.dwCurDiamond;
            // Remaining purchases are 3 minus the server's purchase count, e.g. a count of 1
            // leaves 2.
            PlayerCharacters.Instance.PlayerBag.BuyStaminaTimeRemain = 3u - package.stBody.stBuyHPRsp.dwPurchaseTimes;
            PlayerCharacters.Instance.stamina.Setstamina((int)package.stBody.stBuyHPRsp.dwCurHP);
            TipsWindow.TipWindowArgs windowData = new TipsWindow.TipWindowArgs();
            windowData.title = Localization.Get("BuySuccess");
            windowData.fxType = (int)TipsWindow.FX_TYPE.STAMINA;
            EventManager.InvokeEventDelegate("INIT_TIPSWINDOW", windowData, 260, null, null);
            PlaySoundSucess();
            return true;
        }
        else
        {
            ErrorMsgHandler.HandleErrorMsg(package.stBody.stBuyHPRsp.iRet);
            return false;
        }

      
    }


    private void PlaySoundSucess()
    {
        if (UISoundManager.GetInstance())
        {
            UISoundManager.GetInstance().PlayBuyComplete2();
        }
    }
}
