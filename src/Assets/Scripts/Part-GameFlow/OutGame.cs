/*
 * Runs the exit-confirmation dialog. Awake pauses time, and Start shows the global mask, pushes
 * the dialog forward on z and wires two buttons. Sure quits the application. Cancel closes the top
 * UI, saves 0 under the IsOut mark, drops any pending purchase callbacks, resumes time and hides
 * the mask.
 */
using UnityEngine;

public class OutGame : BaseSingleton<OutGame>
{

    GameObject sure, cancel;

    void Awake()
    {
        base.Awake();

        sure = UITools.RecursiveSearch(transform, "Image_Sure").gameObject;
        cancel = UITools.RecursiveSearch(transform, "Image_Cancel").gameObject;

        Time.timeScale = 0;
    }

    void Start()
    {
        if (GameStartContoller.Instance!=null)
        {
            GameStartContoller.Instance.infoGUI.maskAll.SetActive(true);
        }

        // Places the dialog at z = -1800, in front of the gift panels, which sit at -1500.
        transform.localPosition = Vector3.back * 1800;

        UIEventListenerForUGUI.Get(sure).onClick = t =>
        {
            Application.Quit();
        };

        UIEventListenerForUGUI.Get(cancel).onClick = t =>
        {
            BaseSingleton<UIManager>.Instance.Close();
            SaveDataManager.Instance.Save<int>(0, SaveDataManager.Mark.IsOut);

            if (MainTownController.Instance != null && MainTownController.Instance.buyCall != null)
            {
                MainTownController.Instance.buyCall = null;
            }

            // A pack panel that is still open keeps its buyCall, so closing that panel can still
            // run it.
            if ((BattleUIPackage.Instance != null) && (!BattleUIPackage.Instance.HasPackage()) && (BattleUIPackage.Instance.buyCall != null))
            {
                BattleUIPackage.Instance.buyCall = null;
            }

            if (Time.timeScale == 0)
            {
                Time.timeScale = 1;
            }

            if (GameStartContoller.Instance != null)
            {
                GameStartContoller.Instance.infoGUI.maskAll.SetActive(false);
            }
        };
    }
}
