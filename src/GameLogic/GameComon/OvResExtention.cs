/*
 * Extension methods that turn OvRes table rows into display strings and item data objects. The
 * IconName, GetEquipmentName, GetEquipmentDesc and GetEquipmentResName groups each pick one raw
 * TDR string field and pass it through TdrHelper.ConvertTDRString. The field depends on the row
 * type, and for the last three groups also on the grade color. GetDataPointer builds an
 * IResDataGetter for an item type from rows looked up in the OvResContainer. ConvertDataPointer
 * unpacks a PKGMETA.DT_ITEM into the arguments for one of the two GetDataPointer overloads, then
 * attaches skills and the stack count. Lookups that miss yield null, as each Get... call here sits
 * behind its matching Has... check.
 */
using System;
using UnityEngine;
using OvRes;

/// <summary>
/// Static holder so the methods bind as extensions; it keeps no state of its own, so its methods
/// may be called in any order.
/// </summary>
public static class OvResExtention
{
    /// <summary>
    /// The five IconName overloads differ only in which icon field they convert, and the
    /// compile-time type of the row decides which overload is used.
    /// </summary>
    public static string IconName(this ResItem resItem)
    {
        return TdrHelper.ConvertTDRString(resItem.szIconName);
    }

    public static string IconName(this ResHeroLevel resHero)
    {
        return TdrHelper.ConvertTDRString(resHero.szHeroIcon);
    }

    public static string IconName(this ResWeaponLevel resWeapon)
    {
        return TdrHelper.ConvertTDRString(resWeapon.szWeaponIcon);
    }

    public static string IconName(this ResMountLevel resMount)
    {
        return TdrHelper.ConvertTDRString(resMount.szMountIcon);
    }

    public static string IconName(this ResPetLevel resPet)
    {
        return TdrHelper.ConvertTDRString(resPet.szPetIcon);
    }

	/// <summary>
	/// Builds a colored label. The grade picks both the hex color and the name field, and the +1 to
	/// +3 grades reuse the base grade's name with a suffix. With {0:x6} the int prints as six
	/// lowercase hex digits, so Blue_Grade2 on a row whose blue name converts to "Axe" yields
	/// "[00aeff]Axe+2[-]", and White_Grade gives "[ffffff]...[-]".
	/// </summary>
	public static string GetEquipmentName(this ResHero resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        // Grades not listed fall to default and keep the empty string, so callers get "" for them.
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xffffff, TdrHelper.ConvertTDRString(resItem.szWhiteName));
				break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x6cff00, TdrHelper.ConvertTDRString(resItem.szGreenName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
                // The +N suffix comes from the literal third argument, not from the enum value, so
                // each sub-grade needs its own case.
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 3);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
                // Hero and mount purple grades use ff00c0, while the weapon and pet overloads use
                // d236ff for the same grades.
                ret = string.Format("[{0:x6}]{1}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName));
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 3);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Same mapping and colors as the hero overload, but it reads ResMount fields. Changing a
	/// grade's color or format means editing each of the four overloads separately.
	/// </summary>
	public static string GetEquipmentName(this ResMount resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xffffff, TdrHelper.ConvertTDRString(resItem.szWhiteName));
				break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x6cff00, TdrHelper.ConvertTDRString(resItem.szGreenName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 3);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName));
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xff00c0, TdrHelper.ConvertTDRString(resItem.szPurpleName), 3);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Matches the hero and mount overloads, except that every purple grade uses d236ff; for
	/// example, Purple_Grade1 gives "[d236ff]Name+1[-]".
	/// </summary>
	public static string GetEquipmentName(this ResWeapon resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xffffff, TdrHelper.ConvertTDRString(resItem.szWhiteName));
				break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x6cff00, TdrHelper.ConvertTDRString(resItem.szGreenName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 3);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName));
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 3);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Identical to the weapon overload, including the d236ff purple, but it reads ResPet fields.
	/// </summary>
	public static string GetEquipmentName(this ResPet resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xffffff, TdrHelper.ConvertTDRString(resItem.szWhiteName));
				break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x6cff00, TdrHelper.ConvertTDRString(resItem.szGreenName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName));
				break;
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0x00aeff, TdrHelper.ConvertTDRString(resItem.szBlueName), 3);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
                ret = string.Format("[{0:x6}]{1}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName));
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 1);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 2);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                ret = string.Format("[{0:x6}]{1}+{2}[-]", 0xd236ff, TdrHelper.ConvertTDRString(resItem.szPurpleName), 3);
                break;
            default:
				break;
		}
		return ret;
	}

    /// <summary>
    /// Unlike GetEquipmentName, descriptions carry no color tag and no +N suffix. The +1 to +3
    /// grades fall through to their base grade, so Blue_Grade3 returns the plain converted
    /// szBlueDesc.
    /// </summary>
    public static string GetEquipmentDesc(this ResHero resItem, BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
                ret = TdrHelper.ConvertTDRString(resItem.szWhiteDesc);
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
                ret = TdrHelper.ConvertTDRString(resItem.szGreenDesc);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
                ret = TdrHelper.ConvertTDRString(resItem.szBlueDesc);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
                ret = TdrHelper.ConvertTDRString(resItem.szPurpleDesc);
                break;
            // Unlisted grades return string.Empty.
            default:
                break;
        }
        return ret;
    }

	/// <summary>
	/// Same grade-to-field mapping as the hero overload, read from ResWeapon.
	/// </summary>
	public static string GetEquipmentDesc(this ResWeapon resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szWhiteDesc);
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenDesc);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueDesc);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleDesc);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Same grade-to-field mapping, read from ResMount.
	/// </summary>
	public static string GetEquipmentDesc(this ResMount resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szWhiteDesc);
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenDesc);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueDesc);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleDesc);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Same grade-to-field mapping, read from ResPet.
	/// </summary>
	public static string GetEquipmentDesc(this ResPet resItem,BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szWhiteDesc);
                break;
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenDesc);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueDesc);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleDesc);
                break;
            default:
				break;
		}
		return ret;
	}
	/// <summary>
	/// Picks the per-grade icon resource name. There is no white icon field, so White_Grade shares
	/// the green icon, and all Blue and Purple sub-grades share their base grade's icon. Unlisted
	/// grades return string.Empty.
	/// </summary>
	public static string GetEquipmentResName(this ResMount resItem, BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenIcon);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleIcon);
                break;
            default:
				break;
		}
		return ret;
	}
	/// <summary>
	/// Same mapping as the mount overload: white and green both read szGreenIcon.
	/// </summary>
	public static string GetEquipmentResName(this ResHero resItem, BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenIcon);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleIcon);
                break;
            default:
				break;
		}
		return ret;
	}
	
	/// <summary>
	/// Same mapping as the mount overload, read from ResWeapon.
	/// </summary>
	public static string GetEquipmentResName(this ResWeapon resItem, BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenIcon);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleIcon);
                break;
            default:
				break;
		}
		return ret;
	}
	
	/// <summary>
	/// Same mapping as the mount overload, read from ResPet.
	/// </summary>
	public static string GetEquipmentResName(this ResPet resItem, BaseEquipmentItem.GradeColor gradeColor)
    {
        string ret = string.Empty;
        switch (gradeColor)
        {
            case BaseEquipmentItem.GradeColor.White_Grade:
            case BaseEquipmentItem.GradeColor.Green_Grade:
				ret = TdrHelper.ConvertTDRString(resItem.szGreenIcon);
                break;
            case BaseEquipmentItem.GradeColor.Blue_Grade:
            case BaseEquipmentItem.GradeColor.Blue_Grade1:
            case BaseEquipmentItem.GradeColor.Blue_Grade2:
            case BaseEquipmentItem.GradeColor.Blue_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szBlueIcon);
                break;
            case BaseEquipmentItem.GradeColor.Purple_Grade:
            case BaseEquipmentItem.GradeColor.Purple_Grade1:
            case BaseEquipmentItem.GradeColor.Purple_Grade2:
            case BaseEquipmentItem.GradeColor.Purple_Grade3:
				ret = TdrHelper.ConvertTDRString(resItem.szPurpleIcon);
                break;
            default:
				break;
		}
		return ret;
	}

	/// <summary>
	/// Builds item data from a single id. For the plain item types the id is a ResItem key. For
	/// hero, mount, weapon and ornament it goes straight to the data class constructor, with no
	/// container lookup here. For pets it is a pet-level row id from which the pet row is found.
	/// Returns null when a lookup misses or the type is unhandled. This overload handles exp and
	/// soul fragment, while the four-argument overload does not.
	/// </summary>
	public static IResDataGetter GetDataPointer(this OvResContainer resContainer, PKGMETA.ITEM_TYPE itemType, int levelId)
    {
        IResDataGetter itemData = null;
        switch (itemType)
        {
            // All these currency and material types share ResItem rows, and ConvertDataPointer
            // routes gold, diamond and exp here with fixed ids.
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PROPERTYITEM:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_EXP:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_SOUL_FRAGMENT:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_GODDESS_FRAGMENT:
                {
                    ResItem resItem = resContainer.HasResItem(levelId) ? resContainer.GetResItem(levelId) : null;
                    // A missing row leaves itemData null and breaks out of the switch.
                    if (resItem == null)
                        break;

                    itemData = new ResItemtData(resItem);
                    // If ResItemtData is not an Item, the object is still returned but without
                    // itemType or id set, because itemData was already assigned.
                    Item tmpItem = itemData as Item;
                    if (tmpItem == null)
                        break;

                    // The type is stamped from the argument, so one ResItem row can come back
                    // tagged as gold, exp, fragment and so on, depending on how it was requested.
                    tmpItem.itemType = itemType;
                    tmpItem.id = levelId;
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
                {
                    // No container lookup happens here, and this method sets only itemType on the
                    // new object. The same holds for the mount, weapon and ornament branches
                    // below.
                    itemData = new HeroData(levelId) { itemType = itemType };
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                {
                    itemData = new MountData(levelId) { itemType = itemType };
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                {
                    itemData = new WeaponData(levelId) { itemType = itemType };
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_ORNAMENT:
                {
                    itemData = new OrnamentData(levelId) { itemType = itemType };
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
                {
                    // levelId names a pet level row here. Its iPetID leads to the pet row, and
                    // both rows must exist or the result is null.
                    ResPetLevel resPetLevel = resContainer.HasResPetLevel(levelId) ? resContainer.GetResPetLevel(levelId) : null;
                    if (resPetLevel == null)
                        break;

                    ResPet resPet = resContainer.HasResPet(resPetLevel.iPetID) ? resContainer.GetResPet(resPetLevel.iPetID) : null;
                    if (resPet == null)
                        break;

                    PetData petData = new PetData(resPet, resPetLevel);
                    petData.itemType = itemType;
                    // id is the pet's id taken from the level row, not the levelId passed in.
                    petData.id = resPetLevel.iPetID;
                    // Offset of the maxLevelInfo row from the pet's iStartID, computed as
                    // grade*11-2 and clamped to 0..98. Grade 3 gives 31, grade 0 gives -2 and then
                    // 0, and grade 10 gives 108 and then 98.
                    int maxLevelId = Mathf.Clamp((resPetLevel.iOrderGrade * 10) + resPetLevel.iOrderGrade - 2, 0, 98);
                    // If the computed row is absent, maxLevelInfo stays null, but the PetData is
                    // still returned.
                    petData.maxLevelInfo = resContainer.HasResPetLevel(maxLevelId + resPet.iStartID) ? resContainer.GetResPetLevel(maxLevelId + resPet.iStartID) : null;
                    itemData = petData;
                }
                break;
            default:
                break;
        }

        return itemData;
    }

    /// <summary>
    /// Builds item data from a table id plus a level and a grade. Level rows are addressed as start
    /// id + level - 1, so level 1 is the first row; a pet with iStartID 5000 at level 4 uses row
    /// 5003. Soul fragment, exp and ornament fall to default and return null.
    /// </summary>
    public static IResDataGetter GetDataPointer(this OvResContainer resContainer, PKGMETA.ITEM_TYPE itemType, int id, int level, int grade)
    {
        IResDataGetter itemData = null;
        // Same grade*11-2 clamp to 0..98 as the pet branch of the other overload. It is computed
        // once because every leveled branch adds it to its own start id, and the item branch
        // ignores it.
        int maxLevelId = Mathf.Clamp((grade * 10) + grade - 2, 0, 98);
        switch (itemType)
        {
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PROPERTYITEM:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT:
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_GODDESS_FRAGMENT:
                {
                    // The item branch ignores level and grade and uses id as the ResItem key.
                    ResItem resItem = resContainer.HasResItem(id) ? resContainer.GetResItem(id) : null;
                    if (resItem == null)
                        break;

                    itemData = new ResItemtData(resItem);

                    Item tmpItem = itemData as Item;
                    if (tmpItem == null)
                        break;

                    tmpItem.itemType = itemType;
                    tmpItem.id = id;
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
                {
                    ResHero resHero = resContainer.HasResHero(id) ? resContainer.GetResHero(id) : null;
                    if (resHero == null)
                        break;

                    ResHeroLevel resHeroLevel = resContainer.HasResHeroLevel(resHero.iStartID + level - 1) ? resContainer.GetResHeroLevel(resHero.iStartID + level - 1) : null;
                    // A missing level row makes the whole result null, even though the hero row
                    // exists.
                    if (resHeroLevel == null)
                        break;

                    // maxLevelInfo may be null while the HeroData itself is still returned.
                    itemData = new HeroData(resHero, resHeroLevel){
						itemType = itemType,
						id = id,
						maxLevelInfo = resContainer.HasResHeroLevel(maxLevelId + resHero.iStartID) ? resContainer.GetResHeroLevel(maxLevelId + resHero.iStartID) : null
					};
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                {
                    ResMount resMount = resContainer.HasResMount(id) ? resContainer.GetResMount(id) : null;
                    if (resMount == null)
                        break;

                    // Mounts use the same start id + level - 1 addressing as heroes.
                    ResMountLevel resMountLevel = resContainer.HasResMountLevel(resMount.iStartID + level - 1) ? resContainer.GetResMountLevel(resMount.iStartID + level - 1) : null;
                    if (resMountLevel == null)
                        break;

                    itemData = new MountData(resMount, resMountLevel){
						itemType = itemType,
						id = id,
						maxLevelInfo = resContainer.HasResMountLevel(maxLevelId + resMount.iStartID) ? resContainer.GetResMountLevel(maxLevelId + resMount.iStartID) : null
					};
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                {
                    ResWeapon resWeapon = resContainer.HasResWeapon(id) ? resContainer.GetResWeapon(id) : null;
                    if (resWeapon == null)
                        break;

                    // Weapon rows hold their start id in iStarID, which is used for both the level
                    // row and the max-level row.
                    ResWeaponLevel resWeaponLevel = resContainer.HasResWeaponLevel(resWeapon.iStarID + level - 1) ? resContainer.GetResWeaponLevel(resWeapon.iStarID + level - 1) : null;
                    if (resWeaponLevel == null || resWeapon == null)
                        break;

                    itemData = new WeaponData(resWeapon, resWeaponLevel){
						itemType = itemType,
						id = id,
						maxLevelInfo = resContainer.HasResWeaponLevel(maxLevelId + resWeapon.iStarID) ? resContainer.GetResWeaponLevel(maxLevelId + resWeapon.iStarID) : null
					};
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
                {
                    ResPet resPet = resContainer.HasResPet(id) ? resContainer.GetResPet(id) : null;
                    if (resPet == null)
                        break;

                    // Pets are addressed from their own iStartID, here reached via the pet id
                    // rather than via a level row as in the other overload.
                    ResPetLevel resPetLevel = resContainer.HasResPetLevel(resPet.iStartID + level - 1) ? resContainer.GetResPetLevel(resPet.iStartID + level - 1) : null;
                    if (resPetLevel == null)
                        break;

                    itemData = new PetData(resPet, resPetLevel){
						itemType = itemType,
						id = id,
						maxLevelInfo = resContainer.HasResPetLevel(maxLevelId + resPet.iStartID) ? resContainer.GetResPetLevel(maxLevelId + resPet.iStartID) : null
					};
                }
                break;
            default:
                break;
        }
        return itemData;
    }

    /// <summary>
    /// Unpacks an item record. dwType selects which member of stItem is read, and those fields
    /// become the arguments for a GetDataPointer overload. number is overwritten for currency and
    /// leveled types but left as the caller passed it for fragment and property items. Its final
    /// value is copied into the result when that result is an Item. Skill ids read for mounts,
    /// weapons and pets are appended afterwards when the result is ISkillable.
    /// </summary>
    public static IResDataGetter ConvertDataPointer(this OvResContainer resContainer, PKGMETA.DT_ITEM item, ref int number)
    {
        int id = 0;
        int level = 0;
        int grade = 0;
        UInt32[] skillData = null;
        int skillCount = 0;

        IResDataGetter itemData = null;

        switch ((PKGMETA.ITEM_TYPE)item.dwType)
        {
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_FRAGMENT:
                {
                    // Fragment and property records carry only an item id. number is left
                    // untouched, so the caller's incoming value becomes the count.
                    id = (int)item.stItem.stFragmentItem.dwItemId;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PROPERTYITEM:
                {
                    id = (int)item.stItem.stProperty.dwItemId;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_GOLD:
                {
                    // Gold, diamond and exp records carry only an amount: the row id is fixed and
                    // the amount becomes number, so dwGold 500 gives number 500. In the default
                    // unchecked context, a value above int.MaxValue turns negative in the (int)
                    // cast.
                    id = Growth.MaterialContainer.RES_ID_GOLD;
                    number = (int)item.stItem.dwGold;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_DIAMOND:
                {
                    id = Growth.MaterialContainer.RES_ID_DIAMOND;
                    number = (int)item.stItem.dwDiamond;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_EXP:
                {
                    // This row id must exist as a ResItem row, or the result is null.
                    id = 120;
                    number = (int)item.stItem.dwExp;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_HERO:
                {
                    // Hero records supply no skill fields, so if HeroData is ISkillable,
                    // AppendSkill receives null and a count of 0.
                    id = item.stItem.stHeroItem.iHeroID;
                    level = item.stItem.stHeroItem.iHeroLevel;
                    grade = item.stItem.stHeroItem.iOrderGrade;
                    // Each hero, mount, weapon or pet record counts as one unit.
                    number = 1;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id, level, grade);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_MOUNT:
                {
                    id = item.stItem.stMountItem.iMountId;
                    // The mount's level argument comes from iMountGrade, while iOrderGrade feeds
                    // the max-level row computation.
                    level = item.stItem.stMountItem.iMountGrade;
                    grade = item.stItem.stMountItem.iOrderGrade;
                    number = 1;
                    // The count is read separately from the SkillId array, and AppendSkill is
                    // given both.
                    skillCount = (int)item.stItem.stMountItem.dwSkillNum;
                    skillData = item.stItem.stMountItem.SkillId;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id, level, grade);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_WEAPON:
                {
                    id = item.stItem.stWeaponItem.iWeaponID;
                    level = item.stItem.stWeaponItem.iWeaponLevel;
                    grade = item.stItem.stWeaponItem.iOrderGrade;
                    number = 1;
                    skillCount = (int)item.stItem.stWeaponItem.dwSkillNum;
                    skillData = item.stItem.stWeaponItem.SkillId;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id, level, grade);
                }
                break;
            case PKGMETA.ITEM_TYPE.ITEM_TYPE_PET:
                {
                    id = item.stItem.stPetItem.iPetID;
                    level = item.stItem.stPetItem.iPetLevel;
                    grade = item.stItem.stPetItem.iOrderGrade;
                    number = 1;
                    skillCount = (int)item.stItem.stPetItem.dwSkillNum;
                    skillData = item.stItem.stPetItem.SkillId;
                    itemData = resContainer.GetDataPointer((PKGMETA.ITEM_TYPE)item.dwType, id, level, grade);
                }
                break;
            default:
                {
                    // Unknown types are logged and return null, and number keeps its incoming
                    // value.
                    GameDebug.LogError("Invalid item type " + (PKGMETA.ITEM_TYPE)item.dwType);
                }
                break;
        }

        // Runs after the switch so every skill-bearing type shares one AppendSkill call, using the
        // container to resolve the skill ids.
        if (itemData != null && itemData is ISkillable)
        {
            ISkillable skillable = itemData as ISkillable;
            skillable.AppendSkill(skillData, skillCount, resContainer);
        }

        // Applies the final number, so fragment and property items take the caller's original
        // count.
        if (itemData is Item)
            (itemData as Item).number = number;

        return itemData;
    }
}
