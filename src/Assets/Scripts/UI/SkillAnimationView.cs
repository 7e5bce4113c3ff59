using UnityEngine;

public class SkillAnimationView : MonoBehaviour {
	public const string GAMEOBJ_NAME = "SkillAnimationView";
    public UISpriteAnimation _animation;
    public UILabel descriptLabel;
    void OnClick()
    {
        // Clicking anywhere on this view closes it through PopPanel.
        MenuController.GetInstance().PopPanel();
    }


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
