/*
 * Shows and hides the tutorial's dialog panels: a princess dialog over a dark or light backdrop, a
 * knight dialog, a dialog without a role, and a task panel. Callers reach it through GetInstance,
 * which caches the first TipDialog found in the scene. OnDisable clears that cache, so the next
 * call searches again. A click anywhere raises the YellowIndicateDone event through EventManager.
 */
using UnityEngine;

/// <summary>
/// Groups the backdrop, portrait sprite and text label of one dialog box, so TipDialog can fill it
/// in and toggle it.
/// </summary>
class RoleDialog : MonoBehaviour {
    public UISprite bg;
    public UISprite role;
    public UILabel label;
}

class TipDialog : MonoBehaviour {

    private const string bgSpriteName = "blackMask";

    public UISprite bg;
    public UISprite bgLight;

    public RoleDialog princessDialog;
    public RoleDialog roleDialog;

    [Header("TaskItem")]
    public GameObject taskDialog;

    public RoleDialog noneRoleDialog;

    private static TipDialog instance = null;

    private void Awake() {
    }

    private void OnDisable() {
        instance = null;
    }

    public static TipDialog GetInstance() {
        // Unity's bool conversion treats a destroyed object as missing, so a destroyed cached
        // instance leads to a new search. The result is null when the scene has no TipDialog.
        if (!instance) {
            instance = Object.FindObjectOfType(typeof(TipDialog)) as TipDialog;
        }
        return instance;
    }

    // display princess dialog
    public void PresentPrincessDialog(string content, bool isLightBG = false, StepEditor.PrincessType type = default(StepEditor.PrincessType),
        float offsetY = -60, float offsetX = -130) {
        if (!princessDialog) {
            return;
        }

        // Exactly one of the two backdrops stays active: the light one when isLightBG is set, the
        // dark one otherwise.
        if (isLightBG) {
            bgLight.gameObject.SetActive(true);
            bg.gameObject.SetActive(false);
        }else{
            bgLight.gameObject.SetActive(false);
            bg.gameObject.SetActive(true);
        }

        // X and Y are replaced by the offsets (default -130 and -60), while local Z is kept.
        princessDialog.transform.localPosition = new Vector3(offsetX,offsetY,princessDialog.transform.localPosition.z);

        // content is treated as a localization key here, while the other two dialogs show their
        // text as given.
        princessDialog.label.text = Localization.Get(content);
        princessDialog.role.spriteName = ConvertImageName(type);
        princessDialog.gameObject.SetActive(true);
    }

    private string ConvertImageName(StepEditor.PrincessType type) {
        string imageName = null;
        // Each of the four listed portrait types maps to one fixed sprite name; an unlisted type
        // returns null, which is then assigned as the sprite name.
        switch (type) {
            case StepEditor.PrincessType.lihui1:
                imageName = "renwu_02";
                break;
            case StepEditor.PrincessType.lihui2:
                imageName = "renwu_01";
                break;
            case StepEditor.PrincessType.lihui3:
                imageName = "renwu_03";
                break;
            case StepEditor.PrincessType.lihui4:
                imageName = "renwu_04";
                break;
            default:
                break;
        }
        return imageName;
    }

    // display knight's dialog
    public void PresentRoleDialog(string content) {
        if (!roleDialog) {
            return;
        }
        roleDialog.label.text = content;
        roleDialog.gameObject.SetActive(true);
    }

    // display non role dialog
    public void PresentNoneRoleDialog(string content) {
        if (!noneRoleDialog) {
            return;
        }

        noneRoleDialog.label.text = content;
        noneRoleDialog.gameObject.SetActive(true);
    }

    // close all dialogs
    public void InactiveDialog(bool isNormal) {
        // The task, knight and role-less dialogs close in both cases. isNormal true also hides
        // both backdrops but leaves the princess dialog open; false hides the princess dialog but
        // keeps whichever backdrop is showing.
        taskDialog.SetActive(false);
        roleDialog.gameObject.SetActive(false);
        noneRoleDialog.gameObject.SetActive(false);
        if (isNormal) {
            bgLight.gameObject.SetActive(false);
            bg.gameObject.SetActive(false);
        }
        else {
            princessDialog.gameObject.SetActive(false);
        }
    }

    public void OnClickAny() {
        PresentNextDialog();
    }

    private void PresentNextDialog() {
        // Raises the event with null data, and this dialog stays open.
        EventManager.InvokeEventDelegate("YellowIndicateDone", null);
    }
}
