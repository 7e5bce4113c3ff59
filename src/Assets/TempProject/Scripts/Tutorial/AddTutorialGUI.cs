/*
 * In tutorial levels only, loads the TutorialGUI prefab from Resources, adds it under gameGUINode,
 * and gives its TutorialStateController the parent node and the pause button. The pause button is
 * then disabled.
 */
using UnityEngine;

public class AddTutorialGUI : MonoBehaviour {
    public GameObject gameGUINode;
    public UIButton pauseButton;

    private GameObject tutorialGUIPrefab;

    void Start() {
        if (LevelManager.GetInstance() != null
            && LevelManager.GetInstance().mode == LevelManager.LevelMode.Tutorial) {
            tutorialGUIPrefab = Resources.Load<GameObject>("TutorialGUI");
            GameObject go = NGUITools.AddChild(gameGUINode, tutorialGUIPrefab);
            // The prefab's root must carry a TutorialStateController, because the fields are set
            // on it without a null check.
            TutorialStateController tutorialController = go.GetComponent<TutorialStateController>();
            tutorialController.parentNode = gameGUINode;
            tutorialController.pauseButton = pauseButton;
            pauseButton.isEnabled = false;
        }
    }
}
