/*
 * Shows one side of a card by turning it to 0 or 180 degrees around y and activating only the
 * matching face or back object.
 */
using UnityEngine;

/// <summary>
/// 翻转卡片：正面/背面
/// </summary>
public class RotateCard : MonoBehaviour
{
    public GameObject face;
    public GameObject back;

    public void ShowFace()
    {
        transform.localRotation = Quaternion.identity;
        face.SetActive(true);
        back.SetActive(false);
    }

    public void ShowBack()
    {
        transform.localRotation = Quaternion.Euler(0, 180, 0);
        face.SetActive(false);
        back.SetActive(true);
    }
}
