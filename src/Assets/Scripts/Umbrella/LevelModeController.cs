using UnityEngine;

public class LevelMode : MonoBehaviour
{
    public GameObject levelEntrance;
    void Start()
    {
        UIEventListenerForUGUI.Get(levelEntrance).onClick = OnClickEntrance;
    }
    void OnClickEntrance(GameObject go)
    {
        BaseSingleton<MainTownController>.Instance.SetData();
        LocalMode.Instance.Level = LevelType.LevelIn;
        Loader.LoadScene("Storylevel02-08");
    }

}
