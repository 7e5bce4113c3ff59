/*
 * Opens the shared detail panel as a modal through MenuController and shows one of its sub-views.
 * The static Show methods push the panel, fetch its NewDetailView, activate the matching sub-view
 * with Switch and then hand it the data; closing pops the top panel.
 */
using UnityEngine;
using Growth;

/// <summary>
/// 详情面板：按物品类别显示装备、英雄或材料的详情
/// </summary>
public class NewDetailView : MonoBehaviour
{
    public const string PANEL_NAME = "NewDetailView";

    public NewEquipmentDetailView equipmentView;
    public NewHeroDetailView heroView;
    public NewMaterialView materialView;

    public static void ShowEquipmentDetail(Equipment equipment)
    {
        NewDetailView view = Show();
        if (view != null)
        {
            view.Switch(view.equipmentView.gameObject);
            view.equipmentView.Equipment = equipment;
        }
    }

    public static void ShowHeroDetail(Hero hero)
    {
        NewDetailView view = Show();
        if (view != null)
        {
            view.Switch(view.heroView.gameObject);
            view.heroView.Hero = hero;
        }
    }

    private static NewDetailView Show()
    {
        MenuController.GetInstance().PushPanel(PANEL_NAME, MenuController.PanelMode.Modal);
        GameObject panel = MenuController.GetInstance().GetPanel(PANEL_NAME);
        // Returns null when the panel cannot be found, and callers then skip filling it.
        return panel == null ? null : panel.GetComponent<NewDetailView>();
    }

    private void Switch(GameObject view)
    {
        // Comparing each sub-view's GameObject with the target leaves only that one active.
        equipmentView.gameObject.SetActive(view == equipmentView.gameObject);
        heroView.gameObject.SetActive(view == heroView.gameObject);
        materialView.gameObject.SetActive(view == materialView.gameObject);
    }

    public void OnClickClose()
    {
        MenuController.GetInstance().PopPanel();
    }
}
