/*
 * Binds the entrance to story mode and the back image to closing the current UI. Entering picks
 * the first level, in config order, that has no save record or is not Complete, then loads the
 * story scene.
 */
using System.Collections.Generic;
using gamedef;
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
        //闯关: 存档中第一个未完成的关卡
        List<LevelDefine> levels = ConfigLoader.Config.Level.Property;
        LevelDefine level = levels.Find(d => SaveDataManager.Instance.GetLevelData(d.ID) == null || SaveDataManager.Instance.GetLevelData(d.ID).type != SaveDataManager.LevelType.Complete);
        // When every level is Complete, Find returns null and the last level in the list is used
        // instead.
        LocalMode.Instance.playerInfo.LevelID = (level ?? levels[levels.Count - 1]).ID;
        LocalMode.Instance.Level = LevelType.LevelIn;
        Loader.LoadScene("Storylevel02-08");
    }

}
