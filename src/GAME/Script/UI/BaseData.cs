/*
 * Groups string values under static fields of UIDate: player resource keys with their upper-limit
 * counterparts, role and weapon keys, per-hero ownership flags, numbered weapon keys and
 * hero-specific weapon keys. The fields are static but neither const nor readonly, so any code can
 * reassign them at run time, and every reader sees the new value.
 */
using UnityEngine;
using gamedef;

public class UIDate
{
    /**
     * 玩家数据
     * 
     */
    //玩家金币
    public static string myJinBi = "JinBi";
    //玩家元宝
    public static string myYuanBao = "YuanBao";
    //金币上限
    public static string myJinBiMax = "MaxJinBi";
    //元宝上限
    public static string myYuanBaoMax = "MaxYuanBao";
    //体力
    public static string myTiLi = "TiLi";
    //体力上限
    public static string myTiLiMax = "MaxTiLi";

    /// <summary>
    /// Each key's value is the text to match, not the field name: the hero ownership keys below
    /// start with lowercase "hero" although their fields are capitalized, and the resource
    /// upper-limit keys put "Max" first.
    /// </summary>
    public static string RoleID = "RoleID"; //ID
    public static string RoleLevel = "RoleLevel"; //等级
    public static string WepID = "WepID"; //武器模型ID
    public static string WepLevel = "WepLevel"; //武器等级
    public static string HeroTD = "heroTD"; //铁刀是否已经拥有
    public static string HeroXQ = "heroXQ"; //柔橙是否已经拥有
    public static string HeroYSZ = "heroYSZ";//云殇紫是否已经拥有
    public static string HeroJYY = "heroJYY";//聚云银是否已经拥有
    public static string HeroXM = "heroXM";//逍M是否已经拥有

    /// <summary>
    /// Weapon keys follow the pattern "wpn" plus the number in the field name, 1 to 25. The
    /// WepAndRole keys instead carry the numbers 1001 to 1005, one for each of the five heroes
    /// listed in the ownership flags.
    /// </summary>
    public static string Wep1 = "wpn1";     //云棘玄钢
    public static string Wep2 = "wpn2";     //千断
    public static string Wep3 = "wpn3";     //镇虚琉璃
    public static string Wep4 = "wpn4";     //飞龙吟
    public static string Wep5 = "wpn5";     //修罗弯刀 
    public static string Wep6 = "wpn6";     //大绿波           
    public static string Wep7 = "wpn7";     //星痕虎口棒
    public static string Wep8 = "wpn8";     //旗枪       
    public static string Wep9 = "wpn9";     //九阳金烛烬 
    public static string Wep10 = "wpn10";     //月牙镰
    public static string Wep11 = "wpn11";     //十指五行 
    public static string Wep12 = "wpn12";  //擒龙
    public static string Wep13 = "wpn13";     //龙乌 
    public static string Wep14 = "wpn14";     //吞月 
    public static string Wep15 = "wpn15";     //银毫爪
    public static string Wep16 = "wpn16";     //夜影 
    public static string Wep17 = "wpn17";     //逐天剑法 
    public static string Wep18 = "wpn18";     //破阵枪麒
    public static string Wep19 = "wpn19";     //天海青泉 
    public static string Wep20 = "wpn20";     //雷震冥霄 
    public static string Wep21 = "wpn21";    //冰血檀龙扇
    public static string Wep22 = "wpn22";     //光蕊碧月杖
    public static string Wep23 = "wpn23";
    public static string Wep24 = "wpn24";
    public static string Wep25 = "wpn25";
    public static string WepAndRole1001 = "WepAndRole1001";  //铁刀专属武器
    public static string WepAndRole1002 = "WepAndRole1002";  //柔橙专属武器
    public static string WepAndRole1003 = "WepAndRole1003";  //云殇紫专属武器
    public static string WepAndRole1004 = "WepAndRole1004";  //聚云银专属武器
    public static string WepAndRole1005 = "WepAndRole1005"; //逍M专属武器
}
