/*
 * Each indexer read fetches the ResWeapon record for the key and builds a new WeaponItem from it,
 * so repeated reads return different objects. ContainsKey checks only that the record exists.
 */
using OvRes;

public class WeaponItemExtension : IResAccessor<WeaponItem>
{
    public WeaponItemExtension()
	{
	}

	public WeaponItem this[int key]
	{
		get
		{
			ResWeapon resWeapon = DataManager.GetInstance().resContainer.GetResWeapon(key);
            WeaponItem weaponItem = new WeaponItem(resWeapon);
			return weaponItem;
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResWeapon(key);
	}
}
