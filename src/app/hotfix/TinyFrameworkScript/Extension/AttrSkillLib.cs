/// <summary>
/// Reads ResAttrSkillLib records by integer key from the DataManager singleton's resource container
/// on each call; the indexer does no ContainsKey check.
/// </summary>
public class AttrSkillLib : IResAccessor<OvRes.ResAttrSkillLib>
{
	public AttrSkillLib()
	{
	}

	public OvRes.ResAttrSkillLib this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResAttrSkillLib(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResAttrSkillLib(key);
	}
}
