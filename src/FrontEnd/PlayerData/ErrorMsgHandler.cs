// Error msg text should not change this file.
public static class ErrorMsgHandler
{
    /// <summary>
    /// Not read anywhere in HandleErrorMsg.
    /// </summary>
    private static string noGold;
    private static string noDiamond;
    private static string noStamina;
    private static string noItem;
    private static string noExp;

    /// <summary>
    /// Turns a server error code into a tips window by raising an event. Each branch builds fresh
    /// args with a localized title key and picks a button type. The arguments after the button type
    /// are null, so no handler is attached. A code not matched below raises no event; it is only
    /// logged at the end.
    /// </summary>
    public static void HandleErrorMsg(int error)
    {
        // The bound and unbound gold shortages share one message and a single Yes button.
        if (error == (int)PKGMETA.ERROR_CODE.ERR_NOT_ENOUGH_GOLD_BIND ||
            error == (int)PKGMETA.ERROR_CODE.ERR_NOT_ENOUGH_GOLD)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("NotEnoughGold");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnYes, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_NOT_ENOUGH_DIAMOND)
        {
            // Diamond shortage is the only case here that offers the recharge button type.
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("NotEnoughDiamond");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args, 
                TipsWindow.eBtnType.BtnRecharge, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_BAG_ITEM_NOT_FOUND)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("ItemNotFound");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_NOT_ENOUGH_EXP)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("ExpNotEnough");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_BAG_FULL)
        {
            //背包满了,没有办法了只能扩充背包了.
            if (PlayerCharacters.Instance.PlayerBag.IsFull && (PlayerBag.curBagCapacity == 200))
            {
                // A full bag at capacity 200 gets a plain message instead of an expansion offer,
                // because this branch is tested first.
                TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
                args.title              = Localization.Get("NoMoreBags");
                EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                    TipsWindow.eBtnType.BtnOk, null, null);
            }
            else if (PlayerCharacters.Instance.PlayerBag.IsFull && DataManager.GetInstance().resContainer.HasResBagExpand(0))
            {
                // Otherwise a full bag gets the expand dialog when expansion entry 0 exists, with
                // PlayerBag.ExpandBag passed as the handler. If the client bag is not full,
                // neither inner branch runs and nothing is shown for this code.
                TipsWindow.ExpandTipWndArgs args = new TipsWindow.ExpandTipWndArgs();
                System.Collections.Generic.Dictionary<int, OvRes.ResBagExpand> bagExpandNodes = DataManager.GetInstance().resContainer.GetResBagExpandDictionary();
                // Key 0 is read only after HasResBagExpand(0) confirmed it. The stored price is
                // cast to int for the dialog.
                args.diamondNum = (int)bagExpandNodes[0].dwDiamondPrice;
                args.title      = Localization.Get("EnterGameWitBagfull");
                args.type       = TipsWindow.ExpandTipWndArgs.eType.normal;
                EventManager.InvokeEventDelegate(EventIDDefine.INIT_EXPAND_BAG, args, null,
                    PlayerBag.ExpandBag);
            }

        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_TOP_LIMIT_DIAMOND)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("DiamondFull");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_GOLD_OVERFLOW)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("GoldFull");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }
        else if (error == (int)PKGMETA.ERROR_CODE.ERR_TOP_LIMIT_STRENGTH_VALUE)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("StaminaFull");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }

        else if (error == (int)PKGMETA.ERROR_CODE.ERR_EXP_MAX_LV)
        {
            TipsWindow.TipWindowArgs args = new TipsWindow.TipWindowArgs();
            args.title              = Localization.Get("MaxLevel");
            EventManager.InvokeEventDelegate(EventIDDefine.INIT_TIPSWINDOW, args,
                TipsWindow.eBtnType.BtnOk, null, null);
        }
        // Runs for every code, matched or not. Casting back to the enum makes the log show the
        // code's name where one is defined, and the bare number otherwise.
        GameDebug.Log("Error number = " + (PKGMETA.ERROR_CODE)error);
    }
}
