/*
 * Binds a list of models of type M to views of type V inside a SimpleTabScrollView. Refresh hands
 * the models to the view, which calls back for each item so customSetItem can fill the V component
 * on that item's object. Every view ever assigned is remembered, so InvalidItems and Release can
 * act on all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class STSVManager<M, V>
    where M : class
    where V : MonoBehaviour
{
    public GameObject itemPrefab;

    private List<SimpleTabScrollView> simpleTabScrollViews;

    private SimpleTabScrollView simpleTabScrollView;

    public SimpleTabScrollView SimpleTabScrollView
    {
        get
        {
            return simpleTabScrollView;
        }
        set
        {
            if (simpleTabScrollView != value)
            {
                simpleTabScrollView = value;
            }

            // Each assigned view joins the history list once; assigning the same view again does
            // not duplicate it.
            if (simpleTabScrollViews == null)
            {
                simpleTabScrollViews = new List<SimpleTabScrollView>();
            }

            if (!simpleTabScrollViews.Contains(value))
            {
                simpleTabScrollViews.Add(value);
            }
        }
    }

    public Action<M, V> customSetItem = null;

    private List<M> modelList;

    public List<M> ModelList
    {
        get
        {
            if (modelList == null)
            {
                modelList = new List<M>();
            }
            return modelList;
        }
        set
        {
            modelList = value;
        }
    }

    private int PageNumber
    {
        get
        {
            if (simpleTabScrollView != null)
            {
                return simpleTabScrollView.pageNumber;
            }

            return 0;
        }
    }

    public STSVManager()
    {

    }

    public STSVManager(SimpleTabScrollView stsv, GameObject prefab)
    {
        this.SimpleTabScrollView = stsv;
        this.itemPrefab = prefab;
    }

    /// <summary>
    /// Items that are not an M are added as null entries, so list positions are kept.
    /// </summary>
    public void SetModelList<T1>(List<T1> list) where T1 : BaseEquipmentItem
    {
        List<M> mydataList = ModelList;
        mydataList.Clear();

        M temp = null;
        foreach (T1 item in list)
        {
            temp = item as M;
            mydataList.Add(temp);
        }
    }

    /// <summary>
    /// Reads the backing list directly, so SetModelList or ModelList must have created it first.
    /// Items are committed before Init, and the panel is marked dirty afterward.
    /// </summary>
    public void Refresh()
    {
        UpdateItemsToSTSV<M>(modelList);
        simpleTabScrollView.Init();

        UIPanel stsvPanel = simpleTabScrollView.GetComponent<UIPanel>();
        if (stsvPanel != null)
        {
            stsvPanel.SetDirty();
        }
    }

    private void UpdateItemsToSTSV<M1>(List<M1> list) where M1 : class
    {
        List<System.Object> temp = new List<System.Object>();
        foreach (M1 item in list)
            temp.Add(item);

        simpleTabScrollView.CommitChange(itemPrefab, temp, CustomSetItem);
    }

    private void CustomSetItem(System.Object model, GameObject go)
    {
        M mModel = model as M;
        V mView = go.GetComponent<V>();
        // customSetItem starts null and is called here without a check, so it must be assigned
        // before Refresh.
        customSetItem(mModel, mView);
    }

    public void InvalidItems(bool all = true)
    {
        // With all set and a history present, every remembered view is invalidated; otherwise only
        // the current view is.
        if (all && simpleTabScrollViews != null)
        {
            foreach (SimpleTabScrollView item in simpleTabScrollViews)
            {
                item.InvalidItems();
            }
        }
        else if (this.SimpleTabScrollView)
        {
            this.SimpleTabScrollView.InvalidItems();
        }
    }

    public void Release()
    {
        if (simpleTabScrollViews != null)
        {
            // Null entries, including views destroyed since they were assigned, are skipped.
            foreach (SimpleTabScrollView item in simpleTabScrollViews)
            {
                if (item != null)
                {
                    item.DeleteAllItems();
                }
            }
        }
    }
}
