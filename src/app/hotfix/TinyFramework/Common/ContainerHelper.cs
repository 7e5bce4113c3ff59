/*
 * Wraps one accessor made by its parameterless constructor, passing integer-key lookups and
 * existence checks through to it.
 */
using System;

public class ContainerHelper<T, U> where T : IResAccessor<U>, new()
{
	private T t;
    
	public ContainerHelper()
	{
		this.t = Activator.CreateInstance<T>();
	}

	public U this[int key]
	{
		get
		{
			return t[key];
		}
	}

	public bool ContainsKey(int key)
	{
		return t.ContainsKey(key);
	}
}
