/*
 * Holds one tutorial task entry's widgets and, internally, the task it shows.
 */
using UnityEngine;

/// <summary>
/// 骑士学院教学任务条目的界面部件
/// </summary>
public class TutorialTaskControl : MonoBehaviour
{
    internal KnightInstituteController.TutorialTask owner;

    public UIButton button;
    public UILabel taskNameLabel;
    public UILabel finishedLabel;
    public UILabel buttonLabel;
}
