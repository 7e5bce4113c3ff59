/*
 * Each indexer read fetches the ResHero record for the key and wraps it in a new HeroItem, so
 * callers get separate objects. ContainsKey checks only that the record exists.
 */
using OvRes;

public class HeroItemExtension : IResAccessor<HeroItem>
{
	public HeroItemExtension()
	{
	}

	public HeroItem this[int key]
	{
		get
		{
			ResHero resHero = DataManager.GetInstance().resContainer.GetResHero(key);
			HeroItem heroItem = new HeroItem(resHero);
			return heroItem;
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResHero(key);
	}
}
