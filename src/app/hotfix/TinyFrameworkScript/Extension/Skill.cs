/// <summary>
/// Reads ResSkill records by integer key from the DataManager singleton's resource container on
/// each call, with a matching existence check.
/// </summary>
public class Skill : IResAccessor<OvRes.ResSkill>
{
	public Skill()
	{
	}

	public OvRes.ResSkill this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResSkill(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResSkill(key);
	}
}
