/*
 * In Awake, activates a start cinematic, either the chosen one or a random one. On the first
 * Update, moves the main character to this point and clears the track camera's modifiers.
 */
using UnityEngine;


public class StartPoint : MonoBehaviour
{
	[System.Serializable]
	public enum CinematicType
	{
		First = 0,
		Second,
		Third,
		Fourth,
		Random,
	}
	
	
	public bool enableDebug;
	public bool needStartCinematic;
	public CinematicType cinematicIndex;
	public GameObject[] cinematics;
	private bool firstUpdate = true;
	
	private void Awake()
	{
		if (needStartCinematic)
		{
			if (cinematicIndex != CinematicType.Random)
			{
				// The enum value is used as the index, so First to Fourth need cinematics to hold
				// at least that many entries.
				cinematics[(int)(cinematicIndex)].SetActive(true);
			}
			else
			{
				// The integer Random.Range excludes its maximum, so any cinematic can be picked.
				int indexCinematic = Random.Range(0, cinematics.Length);
				cinematics[indexCinematic].SetActive(true);
			}
		}
	}
	
	private void Update()
	{
		// The move happens once, on the first Update rather than in Awake.
		if (firstUpdate == true)
		{
			MovePlayer();
			
			firstUpdate = false;
		}
	}
	
	private void MovePlayer()
	{
		MainCharacter character = MainCharacter.GetInstance();
		
		character.SetPosition(transform.position);

		CameraController.GetInstance().trackCameraEffect.CleanModifier();
		
		if (enableDebug)
		{
			GameDebug.Log("Move player to position: " + transform.position, 
			              gameObject);
		}
	}
}
