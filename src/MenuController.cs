/*
 * Keeps two stacks of UI objects: full-screen menus, of which only the top one is shown, and
 * overlay panels pushed as Modal or Modeless. Awake registers both kinds by GameObject name from
 * the inspector arrays and enters rootMenu. All showing and hiding goes through CheckMenuHasTween,
 * which uses a MenuHasTween component when present and SetActive otherwise, and sends OnMenuEnable
 * or OnMenuDisable. UpdateInputState turns colliders off beneath the highest modal panel.
 * GetMemento and SetMemento save and replay both stacks by name, and the singleton is found lazily
 * and dropped in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public GameObject[] menus;
    public GameObject rootMenu;

    public GameObject[] panels;

    public bool enableDebug = false;

    private Stack<GameObject> menuStack;
    private Dictionary<string, GameObject> menuDictionary;

    //-------------------panel------------------
    public class PanelItem
    {
        public UIPanel panel;
        public PanelMode mode;
        public string panelName;
    }

    //存放打开的Panel的栈
    private Stack<PanelItem> panelStack;
    //面板相关
    private Dictionary<string, GameObject> panelDictionary;
    //单例
    private static MenuController instance;

    public GameObject parentMenuNode;
    public int topDepth = 100;

    //------------------------------------------

    public Dictionary<string, GameObject> MenuDictionary
    {
        get { return menuDictionary; }
    }

    public Dictionary<string, GameObject> PanelDictionary
    {
        get
        {
            return panelDictionary;
        }
        set
        {
            panelDictionary = value;
        }
    }

    public GameObject TopMenu
    {
        // Peek throws InvalidOperationException on an empty stack, and TopPanel below behaves the
        // same way; GetCurrentMenu returns null instead.
        get { return menuStack.Peek(); }
    }

    public PanelItem TopPanel
    {
        get { return panelStack.Peek(); }
    }

    public class Memento
    {
        public string curMenuName;
        public Stack<string> menuStack;
        public Stack<KeyValuePair<string, PanelMode>> panelStack;
    }


    public static MenuController GetInstance()
    {
        // The instance is searched for lazily and cached; when no MenuController is in the scene,
        // a log is written and null is returned.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(MenuController)) as MenuController;
            if (!instance)
            {
                GameDebug.Log("Can not find MenuController instance");
            }
        }
        return instance;
    }

    void OnDisable()
    {
        // Dropping the cached instance makes the next GetInstance search the scene again.
        instance = null;
    }

    // Use this for initialization
    void Awake()
    {
        menuStack = new Stack<GameObject>();
        menuDictionary = new Dictionary<string, GameObject>();
        foreach (var go in menus)
        {
            if (go == null) continue;
            // Dictionary.Add throws on a duplicate name; null slots are skipped.
            menuDictionary.Add(go.name, go);
        }

        panelStack = new Stack<PanelItem>();
        panelDictionary = new Dictionary<string, GameObject>();
        foreach (var go in panels)
        {
            if (go == null) continue;
            panelDictionary.Add(go.name, go);
        }


        // rootMenu is entered by name, so it takes effect only if it is also listed in menus.
        if (rootMenu != null) EnterMenu(rootMenu.name);
    }

    //----------------------------Menu------------------------------

    public GameObject GetMenu(string name)
    {
        if (!menuDictionary.ContainsKey(name))
            return null;
        return menuDictionary[name];
    }

    public GameObject GetCurrentMenu()
    {
        return menuStack.Count == 0 ? null : menuStack.Peek();
    }

    public void EnterMenu(string menuName)
    {
        if (!menuDictionary.ContainsKey(menuName))
            return;

        GameObject menuGo = menuDictionary[menuName];

        // Only re-entering the top menu is ignored; a menu deeper in the stack is pushed again.
        // For example, stack Root, Shop plus EnterMenu("Root") gives Root, Shop, Root.
        if (GetCurrentMenu() != null && menuName == GetCurrentMenu().name)
            return;

        //退出上一个菜单
        if (menuStack.Count > 0)
        {
            // The previous top is hidden but stays on the stack, so ExitMenu can show it again.
            GameObject curMenu = menuStack.Peek();
            CheckMenuHasTween(curMenu, false);
        }

        CheckMenuHasTween(menuGo, true);
       
        menuStack.Push(menuGo);

        if (enableDebug) GameDebug.Log("Push menu: " + menuGo.name);
    }

    public void ExitMenu()
    {
        if (menuStack.Count > 0)
        {
            GameObject curMenu = menuStack.Pop();

            CheckMenuHasTween(curMenu, false);

            if (enableDebug) GameDebug.Log("Pop menu: " + curMenu.name);
        }

        //enter last menu
        if (menuStack.Count > 0)
        {
            // For example, with stack Root, Shop the call hides and pops Shop, then shows Root.
            GameObject curMenu = menuStack.Peek();
            CheckMenuHasTween(curMenu, true);
        }
    }


    //---------------------------------------Panel--------------------------------------

    public GameObject GetPanel(string name)
    {
        if (!panelDictionary.ContainsKey(name))
            return null;

        return panelDictionary[name];
    }

    public void PushPanel(string panelName, PanelMode mode)
    {
        // Only a repeat of the top panel is rejected; unknown names and objects without UIPanel
        // are also ignored, with a log.
        if (panelStack.Count != 0 && TopPanel.panelName == panelName)
        {
            GameDebug.LogWarning("push same panel name " + panelName, gameObject);
            return;
        }

        if (!panelDictionary.ContainsKey(panelName))
        {
            GameDebug.Log("Invalid panel name " + panelName, gameObject);
            return;
        }

        var panelGo = panelDictionary[panelName];
        var panel = panelGo.GetComponent<UIPanel>();
        if (panel == null)
        {
            GameDebug.Log("Invalid panel" + panelName, gameObject);
            return;
        }
        PanelItem item = new PanelItem();
        item.mode = mode;
        item.panel = panel;
        item.panelName = panelName;
        panelStack.Push(item);

        // Input is recomputed after the push so the new panel is part of the modal check.
        UpdateInputState();

        CheckMenuHasTween(panelGo, true);

        if (enableDebug)
            GameDebug.Log("Push panel: " + panelGo.name + ", mode = " + mode, gameObject);
    }

    public void PopPanel()
    {
        if (panelStack.Count == 0)
            return;

        var item = panelStack.Pop();

        CheckMenuHasTween(item.panel.gameObject, false);

        UpdateInputState();

        if (enableDebug)
            GameDebug.Log("Pop panel: " + item.panel.name, gameObject);
    }

    public Memento GetMemento()
    {
        if (enableDebug)
            GameDebug.Log("GetMemento");

        // Iterating a Stack runs from top to bottom, and pushing in that order reverses it. Menus
        // Root (bottom) and Shop (top) become a stack with Root on top, and SetMemento, iterating
        // from the top, re-enters Root and then Shop, which restores the original order.
        Stack<string> menuStack = new Stack<string>();
        foreach (var go in this.menuStack)
        {
            menuStack.Push(go.name);
        }

        Stack<KeyValuePair<string, PanelMode>> panelStack = new Stack<KeyValuePair<string, PanelMode>>();
        foreach (var item in this.panelStack)
        {
            KeyValuePair<string, PanelMode> panel = new KeyValuePair<string, PanelMode>(item.panel.name, item.mode);
            panelStack.Push(panel);
        }

        // The menu stack's Peek throws when no menu is open.
        return new Memento()
        {
            menuStack = menuStack,
            panelStack = panelStack,
            curMenuName = this.menuStack.Peek().name,
        };
    }

    public void SetMemento(Memento memento)
    {
        if (enableDebug)
            GameDebug.Log("SetMemento");

        // Clearing only empties the stacks; objects keep their current visibility until the replay
        // below shows or hides them.
        menuStack.Clear();
        panelStack.Clear();

        EventManager.InvokeEventDelegate("StartSetMemento", null);

        foreach (var menu in memento.menuStack)
        {
            EnterMenu(menu);
        }

        foreach (var panel in memento.panelStack)
        {
            PushPanel(panel.Key, panel.Value);
        }

        EventManager.InvokeEventDelegate("EndSetMemento", null);
    }

    private void UpdateInputState()
    {
        bool menuInputEnable = true;

        // Panels are visited from the top down, and everything below the first Modal panel,
        // including the top menu, loses collider input. For example, top to bottom A (Modeless), B
        // (Modal), C: A and B stay enabled, while C and the menu are disabled.
        foreach (var panelItem in panelStack)
        {
            EnableInputEvent(panelItem.panel.gameObject, menuInputEnable);
            if (menuInputEnable == true && panelItem.mode == PanelMode.Modal)
            {
                menuInputEnable = false;
            }
        }

        if (menuStack.Count > 0)
        {
            // Only the top menu is updated; menus deeper in the stack keep their collider state.
            EnableInputEvent(TopMenu, menuInputEnable);
        }
    }

    public void EnableInputEvent(GameObject node, bool enabled)
    {
        // Called without includeInactive, GetComponentsInChildren skips colliders on inactive
        // children.
        var colliders = node.GetComponentsInChildren<Collider>();
        foreach (var collider in colliders)
        {
            collider.enabled = enabled;
        }
    }


    public void ResetMenuStack()
    {
        // Empties the menu stack without hiding or notifying any menu.
        menuStack.Clear();
    }
    

    private void CheckMenuHasTween(GameObject go, bool isShow)
    {
        MenuHasTween tween = go.GetComponent<MenuHasTween>();

        if (tween != null)
        {
            DebugHelper.LogMenuTween(go.name + " tween : " + isShow);

            // OnMenuEnable is sent after showing and OnMenuDisable before hiding, so receivers get
            // the disable message before the tween or SetActive hides the object.
            if(isShow)
            {
                tween.Show();
                go.SendMessage("OnMenuEnable", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage("OnMenuDisable", SendMessageOptions.DontRequireReceiver);
                tween.Hide();
            }

        }
        else
        {
            DebugHelper.LogMenuTween(go.name + "has not tween : " + isShow);

            if (isShow)
            {
                // Without MenuHasTween, visibility is plain SetActive, skipped when the object
                // already has the wanted state.
                if(!go.activeSelf)
                    go.SetActive(isShow);

                go.SendMessage("OnMenuEnable", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage("OnMenuDisable", SendMessageOptions.DontRequireReceiver);
                if (go.activeSelf)
                    go.SetActive(isShow);
            }
        }
    }

    public void DisableMenuParentNode()
    {
        if (parentMenuNode != null)
        {
            parentMenuNode.SetActive(false);
        }
    }

    public enum PanelMode
    {
        /// <summary>
        /// In UpdateInputState, Modal disables collider input on everything beneath it; Modeless
        /// does not.
        /// </summary>
        Modal,   //模态
        Modeless //非模态
    }
}
