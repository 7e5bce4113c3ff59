using UnityEngine;
/// <summary>
/// 	when this script on gameObject,gameobject auto set false or destroy,
/// if gameobject.parent has compent HintObjectManager,set gameobject parent object,
/// if not has HintObjectManager, set gameObject self.
/// </summary>
public class HintAutoRelease : MonoBehaviour {
	public float duration = 2f;
    public bool ignoreScaleTime = false;
	public bool isDestroy=true;
	public GameObject target = null;
	float timer = 0;
	public GameObject[] fxs;
	void Awake(){
		timer=0;
	}
	void OnEnable()
	{
		// Resetting on enable makes an object hidden by the non-destroy branch wait the full
		// duration again when it is reused.
		timer=0;
	}
   
	void Update ()
    {
		float deltaTime = ignoreScaleTime ? RealTime.deltaTime : Time.deltaTime;
		timer += deltaTime;
        if (timer > duration)
        {
			// The parent is cached into target, so it stays the receiver even if this object is
			// later reparented.
			if(target ==null &&  transform.parent != null)
			{
				target =  transform.parent.gameObject;
			}
			if(target!=null)
			{
				target.SendMessage("AutoReleased",this.gameObject,SendMessageOptions.DontRequireReceiver);
			}

			if(isDestroy)
			{
	   			Destroy (this.gameObject);
			}
			
			else 

            {  
				NGUITools.SetActive(this.gameObject , false);
            }

        }

	
	}
	public void PlayFx()
	{
		foreach(var fx in fxs)
		{
			GameHelper.PlayFx(fx);
		}
	}
 }
