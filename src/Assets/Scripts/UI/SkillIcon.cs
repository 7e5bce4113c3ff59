/*
 * Displays a skill icon. Awake caches the UISprite, and SetSkill ignores null, keeps the skill and
 * names the sprite after it when a sprite exists.
 */
using UnityEngine;

public class SkillIcon : MonoBehaviour {
    UISprite spr;
    SkillObj skill;
    

   
    public void SetSkill(SkillObj s)
    {
        if (s == null)
        {
            return;
        }
        skill = s;        
        if (spr != null)
        {
            spr.spriteName = skill.name;
        }            
    }
    void Awake()
    {
        spr = this.gameObject.GetComponent<UISprite>();
    }
    void OnClick()
    {
    }

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
