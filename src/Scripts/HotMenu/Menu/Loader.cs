/*
 * LoadScene records the target scene name on the loading controller and switches to the loader
 * scene; JoinEndlessGame picks a random scene from the endless-mode start group of the LevelConfig
 * resource and loads it the same way.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
class Loader
{
    public static void LoadScene ( string sceneName ) {
        BaseSingletonClass<LoadingController>.Instance.sceneName = sceneName; 
        SceneManager.LoadScene ( "LoaderScene" );
    }
    /// <summary>
    /// 从关卡配置加载关卡
    /// </summary>
    public static void JoinEndlessGame ()
    {
        LevelConfig levelConfig =  Resources.Load<LevelConfig>("LevelConfig");
        var sceneList = levelConfig.GetSceneListInGroup(levelConfig.startGroupName);
        if (sceneList == null || sceneList.Count == 0)
        {
            GameDebug.LogError("Invalid start group");
            return;
        }

        // Integer Range excludes the upper bound, so any index from 0 to Count-1 can be chosen.
        int rand = UnityEngine.Random.Range(0, sceneList.Count);
        string sceneName = sceneList[rand];

        // Level mode is only recorded when a DataManager exists; the scene loads either way.
        if (DataManager.GetInstance() != null)
        {
            DataManager.GetInstance().currentLevelMode = LevelManager.LevelMode.Endless;
        }
        Loader.LoadScene(sceneName);
    }
}
