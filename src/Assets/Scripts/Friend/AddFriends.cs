/*
 * Sends a friend request for the name typed into this object's UIInput and then pops the panel;
 * Close pops the panel without sending.
 */
using UnityEngine;

public class AddFriends : MonoBehaviour {
	public UILabel friendName;

	void Awake(){
		UIInput input = gameObject.GetComponent<UIInput>();
		friendName = input.label;
	}
	public void AddFriend(){
		if(friendName == null)
		{
			return ;
		}
		PlayerCharacters.Instance.SendAddFriendREQ(friendName.text);
		MenuController.GetInstance().PopPanel();
	}

	public void Close(){
		MenuController.GetInstance().PopPanel();
	}
}
