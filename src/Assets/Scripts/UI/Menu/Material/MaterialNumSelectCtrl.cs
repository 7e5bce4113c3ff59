/*
 * Lets the player choose how many units of a stacked material to use. The ActiveNumSelect event
 * supplies the item, takes its materialNum as the cap and shows the panel. OnEnable resets the
 * count to zero, and Add and Dec keep it within 0..max. Ok writes the count to the item, queues a
 * MaterialMsg with PlayerUpgrade and raises MaterialSelected before hiding. Back raises the same
 * event without queuing anything.
 */
using UnityEngine;

public class MaterialNumSelectCtrl : MonoBehaviour {
    
    public UILabel selectNumLabel;

    private int maxNum = 0; //This is the binding material max num;

    private int selectNum = 0; // This is the selected num;

    private BaseEquipmentItem item = null;

    public void Add()
    {
        selectNum++;

        // With maxNum 3 and a count of 3, Add leaves 3. After OnDisable sets maxNum to 0, every
        // Add stays at 0.
        if(selectNum >= maxNum)
        {
            selectNum = maxNum;
        }

        FlushSelectNum();
    }
    public void Dec()
    {
        selectNum--;

        if (selectNum <= 0)
        {
            selectNum = 0;
        }

        FlushSelectNum();
    }

    public void Ok()
    {
        item.selectNum = selectNum;

        MaterialMsg material = new MaterialMsg(item, selectNum);

        PlayerUpgrade.Instance.AddMaterialToList(material,false);
                    
        EventManager.InvokeEventDelegate("MaterialSelected", null);

        gameObject.SetActive(false);
    }

    public void Back()
    {
        EventManager.InvokeEventDelegate("MaterialSelected", null);

        gameObject.SetActive(false); 
    }

	// Use this for initialization
	void Start () 
    {
        selectNum = 0;
    }
    void Awake()
    {
        EventManager.RegisterHandler("ActiveNumSelect", ActiveNumSelect);
    }

    void OnDestroy()
    {
        EventManager.RemoveHandler("ActiveNumSelect", ActiveNumSelect);
    }

    void ActiveNumSelect(object itemPara)
    {
        BaseEquipmentItem item = (BaseEquipmentItem)itemPara;

        GameDebug.Log(item.iconName);

        maxNum = item.materialNum;

        gameObject.SetActive(true);

        // The item is stored after SetActive(true), so OnEnable runs before this assignment;
        // OnEnable only resets the count.
        this.item = item;
    }

    void OnDisable()
    {
        maxNum = 0;
    }

    void OnEnable()
    {
        selectNumLabel.text = "选中数: " + 0;

        selectNum = 0;
    }

	// Update is called once per frame
	void Update () 
    {
	}

    void FlushSelectNum()
    {
        selectNumLabel.text = "选中数: " + selectNum;
    }
}
