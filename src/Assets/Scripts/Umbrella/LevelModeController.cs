using UnityEngine;

public class LevelMode : MonoBehaviour
{
    public GameObject levelEntrance;
    void Start()
    {
        UIEventListenerForUGUI.Get(levelEntrance).onClick = OnClickEntrance;
        UIEventListenerForUGUI.Get(UITools.RecursiveSearch(transform, "Image_Back").gameObject).onClick = go => BaseSingleton<UIManager>.Instance.Close();
    }
    void OnClickEntrance(GameObject go)
    {
        BaseSingleton<MainTownController>.Instance.SetData();
        LocalMode.Instance.Level = LevelType.LevelIn;
        Loader.LoadScene("Storylevel02-08");
    }

}
