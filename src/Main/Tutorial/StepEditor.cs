/*
 * Holds the tutorial step list set up in the Inspector, plus helpers used by the mask overlay.
 * Each TaskItem names its target button both as a scene reference and as a hierarchy path. With
 * refreshPath on, Update rewrites each path from its assigned object every frame; InitTaskItem
 * does the reverse at runtime, resolving each path back to an object. FixObjectPivot re-expresses
 * a sprite's position with a centre pivot. GetGameObjectPath builds the slash-separated path those
 * lookups depend on.
 */
using System;
using UnityEngine;

public class StepEditor : MonoBehaviour
{
    public bool refreshPath;

    [Serializable]
    public class TaskItem
    {
        [Header("Basic")]
        public int id;
        public MenuName menuName;
        public GameObject highLightButton;
        public bool fingerNeedRoate;
        public bool extrenLoad;
        [Header("Button Info")]
        public string btnPath;
        public bool isNeedLoadScene;
        public int btnNumber;
        public bool sendDoneNotify;

        [Header("Dialog")]
        public bool isDialog;
        public bool isNeedIndicate;
        public DialogRole role;
        public PrincessType type;
        public TutorialDialogKey dialogString;
        internal bool isDone;
        public float stepTime=0.2f;
        public bool isMask = true;
        public float offsetY = -60f;
        public float offsetX = -130f;
    }

    [Header("Step")]
    public TaskItem[] taskItems;

    public enum MenuName
    {
        None = 0,
        MainMenuTop,
        MaterialSelectMenu,
        LotteryMenu,
        MainMenuBottom,
        PropertyInfoMenu,
        TopView,
        UpgradeMenu,
        ShopMenu,
        FriendRankMenu,
        KnightInstituteMenu,
        CampsiteMenu,
        BagMenu,
        StoryModeMenu,
        billboard,
        CasinoMenu,
        PetHouse
    }

    public enum DialogRole
    {
        Role_Princess,
        Role_Normal,
        Role_MuiltDialog
    }

    public enum PrincessType
    {
        lihui1,
        lihui2,
        lihui3,
        lihui4
    }

    internal bool isDone;

    /// <summary>
    /// GameObject.Find returns null for paths whose target is missing or inactive at call time,
    /// which clears highLightButton for that entry. An empty array returns without doing anything.
    /// </summary>
    public void InitTaskItem()
    {
        if (taskItems.Length < 1)
        {
            return;
        }
        for (int i = 0; i < taskItems.Length; i++)
        {
            taskItems[i].highLightButton = GameObject.Find(taskItems[i].btnPath);
        }
    }

    void Update()
    {
        if (refreshPath)
        {
            for (int i = 0; i < taskItems.Length; i++)
            {               
                // Entries without an assigned object keep the path they already have.
                if (taskItems[i].highLightButton != null)
                {
                    taskItems[i].btnPath = GetGameObjectPath(taskItems[i].highLightButton);
                }
            }
        }
    }

    /// <summary>
    /// 使UIsprite在五个象限中的UIwidget 的局部坐标基于自身坐标建立,否则将会使用左下角坐标为局部坐标
    /// </summary>
    public static void FixObjectPivot(GameObject obj)
    {
        // Only sprites are changed; any other object is left untouched.
        if (!obj.GetComponent<UISprite>())
        {
            return;
        }

        UISprite sprite = obj.GetComponent<UISprite>();

        // Half sizes are the offsets from a pivot edge to the centre.
        float width = sprite.width * 0.5f;

        float height = sprite.height * 0.5f;

        float xPos = 0, yPos = 0;

        // Example: a 120x60 sprite with a TopLeft pivot at (10,20) moves to (70,-10), the point
        // its middle already occupied.
        switch (sprite.pivot)
        {
            case UIWidget.Pivot.TopLeft:

                xPos = obj.transform.localPosition.x + width;

                yPos = obj.transform.localPosition.y - height;

                break;
            case UIWidget.Pivot.Top:

                xPos = obj.transform.localPosition.x;

                yPos = obj.transform.localPosition.y - height;

                break;
            case UIWidget.Pivot.TopRight:

                xPos = obj.transform.localPosition.x - width;

                yPos = obj.transform.localPosition.y - height;

                break;
            case UIWidget.Pivot.Left:

                xPos = obj.transform.localPosition.x + width;

                yPos = obj.transform.localPosition.y;

                break;
            case UIWidget.Pivot.Center:

                xPos = obj.transform.localPosition.x;

                yPos = obj.transform.localPosition.y;

                break;
            case UIWidget.Pivot.Right:

                xPos = obj.transform.localPosition.x - width;

                yPos = obj.transform.localPosition.y;

                break;
            case UIWidget.Pivot.BottomLeft:

                xPos = obj.transform.localPosition.x + width;

                yPos = obj.transform.localPosition.y + height;

                break;
            case UIWidget.Pivot.Bottom:

                xPos = obj.transform.localPosition.x;

                yPos = obj.transform.localPosition.y + height;

                break;
            case UIWidget.Pivot.BottomRight:

                xPos = obj.transform.localPosition.x - width;

                yPos = obj.transform.localPosition.y + height;

                break;
            default:
                break;
        }
        // The z coordinate is always written as 0.
        sprite.pivot = UIWidget.Pivot.Center;
        obj.transform.localPosition = new Vector3(xPos, yPos, 0);
    }

    /// <summary>
    ///  获取目标物体的路径
    /// </summary>
    public static string GetGameObjectPath(GameObject obj)
    {
        // Walks up the parents to the root, prefixing each name: a Button under Menu under UIRoot
        // yields UIRoot/Menu/Button. Siblings sharing a name produce the same path, so Find may
        // resolve a different one.
        string path = obj.name;
        GameObject tempObject = obj;
        while (tempObject.transform.parent != null)
        {
            tempObject = tempObject.transform.parent.gameObject;
            path = tempObject.name + "/" + path;
        }
        return path;
    }

}
