/*
 * Component that holds an inspector-assigned array of UI toggles.
 */
using UnityEngine;

public class MultiToggleController : MonoBehaviour
{

    [Header("Regard first as default state")]
    public UIToggle[] toggles;

    void OnDisable()
    {

    }
}
