using System;
using System.Collections.Generic;
using UnityEngine;

public class SDKManager : BaseSingleton<SDKManager>
{
    #region 属性
    private PackageTypeEnum packageType;
    private PayButtonTypeEnum payButtonType;
    private bool isShowPrice;
    private int imageAlpha;                     //全部需要透明度的所有图片 （图标，通用弹窗背景，通用弹窗标题，按钮背景 ，小尾巴等）
    private TextSizeEume textSize;
    private bool isButtonBigRange;
    private bool isBattleShowPackage;
    private string aboutContent;
    private bool isShowMoreGames;
    private OperatorTypeEnum operatorType;
    private bool isOpenTwice;

    public PackageTypeEnum PackageType
    {
        get
        {
            return packageType;
        }
    }

    public PayButtonTypeEnum PayButtonType
    {
        get
        {
            return payButtonType;
        }
    }

    public bool IsShowPrice
    {
        get
        {
            return isShowPrice;
        }
    }

    public int ImageAlpha
    {
        get
        {
            return imageAlpha;
        }
    }

    public TextSizeEume TextSize
    {
        get
        {
            return textSize;
        }
    }

    public bool IsButtonBigRange
    {
        get
        {
            return isButtonBigRange;
        }
    }

    public bool IsBattleShowPackage
    {
        get
        {
            return isBattleShowPackage;
        }
    }

    public string AboutContent
    {
        get
        {
            return aboutContent;
        }
    }

    public bool IsShowMoreGames
    {
        get
        {
            return isShowMoreGames;
        }
    }

    public OperatorTypeEnum OperatorType
    {
        get
        {
            return operatorType;
        }
    }
    public bool IsOpenTwice
    {
        get
        {
            return isOpenTwice;
        }
    }
    #endregion

    #region 接口方法
    void SetPackage(int value)
    {
        packageType = (PackageTypeEnum)value;
    }
    void SetButtonType(int value)  //1-购买型 2-领取型
    {
        payButtonType = (PayButtonTypeEnum)value;
    }

    void setShowPrice(bool isShowPrice)
    {
        this.isShowPrice = isShowPrice;
    }
    void setPriceOpacity(int val)
    {
        imageAlpha = val;
    }
    void setPriceTextType(int value)
    {
        textSize = (TextSizeEume)value;
    }
    void SetGiftBtnBig(bool isBig)
    {
        isButtonBigRange = isBig;
    }
    void setKey(bool val)
    {
        isBattleShowPackage = val;
    }
    void setAboutString(string str)
    {
        aboutContent = str;
    }
    void setShowMoreGames(bool isShowMoreGames)
    {
        this.isShowMoreGames = isShowMoreGames;
    }
    void setOperators(int Operators)
    {
        operatorType = (OperatorTypeEnum)Operators;
    }
    void orderSuccess()
    {
        PayFinishEvent(PayResultEnum.Success);
    }
    void orderFaild()
    {
        PayFinishEvent(PayResultEnum.Faild);
    }
    void orderCancel()
    {
        PayFinishEvent(PayResultEnum.Cancel);
    }
    void setOpenTwiceLibao(bool val)
    {
        isOpenTwice = val;
    }

    #endregion

    #region 支付流程

    public void OnPayFinish(string result)
    {
        switch (result)
        {
            case "0":
                orderFaild();
                break;
            case "1":
                orderSuccess();
                break;
            case "2":
                orderCancel();
                break;
        }
    }

    System.Action<PayResultEnum> PayFinishEvent;
    public void Pay(int index, System.Action<PayResultEnum> call)
    {
        PayFinishEvent = call;
#if UNITY_ANDROID
        CallToAndroid("Pay", index);
#else
        OnPayFinish("0");   //非安卓包没有计费SDK, 按支付失败回调
#endif
        
    }

    #endregion
    #region 分发方法  
    T CallToAndroid<T>(string functionName, params object[] args)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        T ret = jo.Call<T>(functionName, args);
        return ret;
    }

    void CallToAndroid(string functionName, params object[] args)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call(functionName, args);
    }

    static Dictionary<string, int>hs; 
    #endregion

    void Start()
    {
        packageType = PackageTypeEnum.NormalDialog;
        
        isOpenTwice = false;

        isShowPrice = true;
        imageAlpha = 255;                     //全部需要透明度的所有图片 （图标，通用弹窗背景，通用弹窗标题，按钮背景 ，小尾巴等）
        textSize = TextSizeEume.Normal;
        isButtonBigRange = false;
        payButtonType = PayButtonTypeEnum.Buy;
    }

    #region 枚举
    public enum PackageTypeEnum  //礼包弹窗类型
    {
        None,
        MoreDialog,
        LessDialog,
        NormalDialog,
    }

    public enum PayButtonTypeEnum
    {
        None,
        Buy,
        Reward,
        Select
    }

    public enum TextSizeEume
    {
        None,
        Normal,
        Small
    }


    public enum OperatorTypeEnum
    {
        None,
        CM,
        CU,
        CT
    }

    public enum PayResultEnum
    {
        Faild, Success, Cancel
    }
    #endregion
}
