/*
 * Holds one reward slot of the daily sign-in grid: the sign menu fills its icon, label, reward
 * type and level ID, and a click opens a detail view built from that type and ID.
 */
using UnityEngine;

public class SignItem : MonoBehaviour 
{
	public GameObject signed;
	public GameObject mask;
	public UISprite icon;
    public UILabel desc;
    public SignedAnimation anim;

    [System.NonSerialized]
    public string iconName;
    
    [System.NonSerialized]
    public string descStr;

    [System.NonSerialized]
    public GrowthType awardType;

    [System.NonSerialized]
    public int awardLevelID;

    public void Init()
    {
        icon.spriteName = iconName;
        desc.text = descStr;
	}	

	public void OnClickShowDetail()
	{
		// Only hero, weapon, mount and ornament rewards open a detail view; any other type, such
		// as a pet, ignores the click.
		switch(awardType)
		{
		case GrowthType.Hero:
			NewDetailView.ShowHeroDetail(Growth.Hero.GetHeroByLevelID(awardLevelID));
			break;
		case GrowthType.Weapon:
			NewDetailView.ShowEquipmentDetail(Growth.Weapon.GetWeaponByLevelID(0,awardLevelID,0,new uint[0]));
			break;
		case GrowthType.Mount:
			NewDetailView.ShowEquipmentDetail(Growth.Mount.GetMountByLevelID(0,awardLevelID,0,new uint[0]));
			break;
		case GrowthType.Ornament:
			NewDetailView.ShowEquipmentDetail(Growth.Ornament.GetOrnamentByLevelID(0,awardLevelID,0,new uint[0]));
			break;
		default:
			break;

		}
	}
}
