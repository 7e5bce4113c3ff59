/*
 * Sets the game-wide hint to QTE_Enabled when a collider tagged Enemy or CounterTarget enters this
 * trigger and its ICounterTarget allows counter hints. With ignoreSameEnemy on, each object raises
 * the hint only once while it stays in a remembered list. Update drops inactive objects from that
 * list, so they can raise the hint again later.
 */
using UnityEngine;
using System.Collections.Generic;

public class CounterHintSensor : MonoBehaviour 
{
	public bool enableDebug=false;
	public bool ignoreSameEnemy=false;
	
	List<GameObject> enemyList;
	List<GameObject> pendingList;
	
	void Awake()
	{
		enemyList=new List<GameObject>();
		pendingList=new List<GameObject>();
	}
	
	void Update()
	{
		// The list is filled only when ignoreSameEnemy is on, so otherwise there is nothing to
		// prune.
		if(ignoreSameEnemy==false)
			return;
		
		//clean up destroyed enemys
		foreach(GameObject enemy in enemyList)
		{
			if((enemy.gameObject==null)||(enemy.activeSelf==false))
				pendingList.Add(enemy);
		}
		
		// Removal runs as a second pass because removing from enemyList inside its own foreach
		// would throw.
		if(pendingList.Count>0)
		{
			foreach(GameObject enemy in pendingList)
			{
				enemyList.Remove(enemy);
			}
			
			pendingList.Clear();
		}
	}
	
	void OnDrawGizmos()
	{
		if(GetComponent<Collider>())
		{
			Gizmos.color = Color.green;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}
	
	void OnSelectGizmos()
	{
		if(GetComponent<Collider>())
		{
			Gizmos.color = Color.red;
			Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{
		if(enableDebug)
			GameDebug.Log(other.name+" Enter trigger");
		
		if(!(other.CompareTag("Enemy")||other.CompareTag("CounterTarget")))
			return;
		
		ICounterTarget counterTarget=null;

		counterTarget=GameHelper.GetInterface<ICounterTarget>(other.gameObject);
		
		if(counterTarget==null)
		{
			GameDebug.LogWarning("Invalid target "+other.name,other.gameObject);
			return;
		}
		
		if(counterTarget.ShowCounterHint==false)
			return;
		
		if(ignoreSameEnemy)
		{
			if(enemyList.Contains(other.gameObject)==false)
			{
				enemyList.Add(other.gameObject);
			}
			else
			{
				return;
			}
		}

		if(GameData.GetInstance())
			GameData.GetInstance().HintInfor = HintController.HintType.QTE_Enabled;
	}
}
