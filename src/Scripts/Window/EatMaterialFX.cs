/*
 * Shows an experience change: the "-N" label appears as soon as it is set, while the "+N" label
 * and the flying icon start hidden. Setting fromPosition places and shows the icon, and
 * OnFlyFinished then reveals "+N".
 */
using UnityEngine;

public class EatMaterialFX : MonoBehaviour
{
    public UILabel addExp;
    public UILabel deleteExp;
    public UISprite icon;
    public Transform from;

    public int AddExp
    {
        set
        {
            addExp.text = "+" + value;
        }
    }

    public int DeleteExp
    {
        set
        {
            deleteExp.text = "-" + value;
            deleteExp.gameObject.SetActive(true);
        }
    }

    public string iconName
    {
        set
        {
            icon.spriteName = value;
        }
    }

    public Vector3 fromPosition
    {
        set
        {
            from.position = value;
            icon.gameObject.SetActive(true);
        }
    }

    void Awake()
    {
        icon.gameObject.SetActive(false);
        addExp.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fly ainimation end callback
    /// </summary>
    public void OnFlyFinished()
    {
        addExp.gameObject.SetActive(true);
    }
}
