/*
 * Ties the visibility of named ObjectStorage objects to this component: enabling it shows one list
 * and hides the other, and disabling does the reverse. Names that ObjectStorage does not know are
 * ignored.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ObjectViewHelper : MonoBehaviour
{
    [Serializable]
    public class ObjectTags
    {
        public List<string> objects;

        public void active(bool show)
        {
            foreach (string name in objects)
            {
                ObjectStorage.SetActive(name, show);
            }
        }
    }

    public ObjectTags showOBJs;
    public ObjectTags hideOBJs;

    void Start()
    {
    }

    void OnEnable()
    {
        showOBJs.active(true);
        hideOBJs.active(false);
    }

    void OnDisable()
    {
        showOBJs.active(false);
        hideOBJs.active(true);
    }
}
