/*
 * Loads UI prefabs by resource path and parents them under the first canvas found in the scene.
 * Open UIs are kept in a list in opening order, and its last live entry is the top UI. Opening and
 * closing are broadcast through GlobalEvent with the UI's name. UIs destroyed elsewhere become
 * Unity nulls and are pruned before the list is read.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面管理：从Resources加载界面挂到画布上，按打开的先后关闭
/// </summary>
public class UIManager : BaseSingleton<UIManager>
{
    private Canvas _canvas;
    private List<GameObject> openUIs = new List<GameObject>();

    /// <summary>
    /// 当前场景的画布
    /// </summary>
    public Canvas canvas
    {
        get
        {
            if (_canvas == null)
            {
                _canvas = FindObjectOfType<Canvas>();
            }
            return _canvas;
        }
    }

    /// <summary>
    /// 最上层界面的名字，没有打开的界面时是主界面
    /// </summary>
    public string CurrentUIName
    {
        get
        {
            // Pruning first keeps a UI destroyed elsewhere from being reported as the top one.
            openUIs.RemoveAll(ui => ui == null);
            return openUIs.Count == 0 ? "MainUI" : openUIs[openUIs.Count - 1].name;
        }
    }

    /// <summary>
    /// 打开界面，参数放在界面的UIContext上
    /// </summary>
    public GameObject OpenUI(string name, params object[] args)
    {
        GameObject prefab = Resources.Load<GameObject>(name);
        if (prefab == null)
        {
            Debug.LogError("UI not found: " + name);
            return null;
        }
        GameObject ui = Instantiate(prefab);
        // Renaming the instance to the path lets Close(name) and CurrentUIName match the name
        // given to OpenUI, without Unity's "(Clone)" suffix.
        ui.name = name;
        if (args != null)
        {
            // args is an empty array, not null, when OpenUI gets no extra arguments, so a
            // UIContext is still added then; only an explicit null skips it.
            ui.AddComponent<UIContext>().Args = args;
        }
        // Passing false keeps the prefab's local layout instead of preserving its world position.
        ui.transform.SetParent(canvas.transform, false);
        openUIs.Add(ui);
        GlobalEvent.DispatchOpenUI(name);
        return ui;
    }

    /// <summary>
    /// 关闭最上层界面
    /// </summary>
    public void Close()
    {
        openUIs.RemoveAll(ui => ui == null);
        if (openUIs.Count > 0)
        {
            Close(openUIs[openUIs.Count - 1]);
        }
    }

    /// <summary>
    /// 关闭指定名字的界面
    /// </summary>
    public void Close(string name)
    {
        // FindLast picks the most recently opened UI with that name when several are open.
        GameObject ui = openUIs.FindLast(item => item != null && item.name == name);
        if (ui != null)
        {
            Close(ui);
        }
    }

    void Close(GameObject ui)
    {
        string name = ui.name;
        openUIs.Remove(ui);
        Destroy(ui);
        GlobalEvent.DispatchCloseUI(name);
    }
}
