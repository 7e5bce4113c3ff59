/*
 * Gives scene code one lazily found object whose FreeObject hands enemies back to the assigned
 * GenericObjectPool.
 */
using UnityEngine;

/// <summary>
/// 敌人对象池, 回收的敌人交给 GenericObjectPool
/// </summary>
public class EnemyObjectPool : MonoBehaviour
{
	public GenericObjectPool pool;

	static private EnemyObjectPool instance;

	static public EnemyObjectPool GetInstance()
	{
		if (!instance)
		{
			instance = UnityEngine.Object.FindObjectOfType(typeof(EnemyObjectPool)) as EnemyObjectPool;

			if (!instance)
			{
				GameDebug.Log("Can not find EnemyObjectPool instance");
			}
		}

		return instance;
	}

	private void OnDisable()
	{
		// Reset on disable so that GetInstance searches the scene again.
		instance = null;
	}

	public void FreeObject(GameObject obj)
	{
		pool.FreeObject(obj);
	}
}
