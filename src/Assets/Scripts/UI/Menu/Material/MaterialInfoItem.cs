/*
 * Fills a material detail popup. SetInfo stores an item id and count, and OnShowMaterialDesc opens
 * the popup and looks that id up in the resource container to show its icon, count, name and
 * description. OnEnable blanks the four widgets each time this object is enabled.
 */
using UnityEngine;

public class MaterialInfoItem : MonoBehaviour {
    
	public GameObject MaterialDesc;

    public UISprite   iconHead;

    public UILabel    Num;

    public UILabel    Name;

    public UILabel    Desc;

    private int       ID = 0;

    private int       Number = 0;

    public void SetInfo(int id, int num)
    {
        ID = id;
        Number = num;
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnEnable()
    {
        iconHead.spriteName = string.Empty;
        Num.text = string.Empty;
        Name.text = string.Empty;
        Desc.text = string.Empty;
    }

    public void OnShowMaterialDesc()
    {
        OvResContainer container = DataManager.GetInstance().resContainer;

        MaterialDesc.SetActive(true);

        // When the id is unknown the popup is still opened, but the widgets are not filled.
        if(!container.HasResItem(ID))
        {
            GameDebug.Log("Cant find res");

            return;
        }

        OvRes.ResItem resItem = container.GetResItem(ID);

        if(resItem != null)
        {
            iconHead.spriteName = TdrHelper.ConvertTDRString(resItem.szIconName);

            Num.text = Number.ToString();

            Name.text = TdrHelper.ConvertTDRString(resItem.szItemName);

            Desc.text = TdrHelper.ConvertTDRString(resItem.szDesc);

            // Each '*' becomes an NGUI colour tag, and one closing [-] is appended; 'a*b' becomes
            // 'a[ffd800]b[-]'.
            if(Desc.text.Contains("*"))
            {
                Desc.text = Desc.text.Replace("*", "[ffd800]") + "[-]";
            }
        }


    }

    public void OnClose()
    {
        MaterialDesc.SetActive(false);
    }
}
