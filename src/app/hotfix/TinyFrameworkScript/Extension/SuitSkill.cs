/// <summary>
/// Reads ResSuitSkill records by integer key from the DataManager singleton's resource container on
/// each call, with a matching existence check.
/// </summary>
public class SuitSkill : IResAccessor<OvRes.ResSuitSkill>
{
	public SuitSkill()
	{
	}

	public OvRes.ResSuitSkill this[int key]
	{
		get
		{
            return DataManager.GetInstance().resContainer.GetResSuitSkill(key);
		}
	}


	public bool ContainsKey(int key)
	{
		return DataManager.GetInstance().resContainer.HasResSuitSkill(key);
	}
}
