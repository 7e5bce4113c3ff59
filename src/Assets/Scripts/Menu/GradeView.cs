/*
 * Turns an item's grade color into a star count and shows that many star objects.
 */
using UnityEngine;

/// <summary>
/// 图鉴条目的品阶星级：蓝色、紫色品阶的+1到+3显示为1到3颗星
/// </summary>
public class GradeView : MonoBehaviour
{
    public GameObject[] stars;

    public void ShowStar(BaseEquipmentItem item)
    {
        int grade = (int)item.gradeColor;
        int starCount = 0;
        // Relies on the enum order: grades after Purple_Grade up to Purple_Grade3 give 1–3 stars.
        // The base grades and all other grades give 0.
        if (grade > (int)BaseEquipmentItem.GradeColor.Purple_Grade && grade <= (int)BaseEquipmentItem.GradeColor.Purple_Grade3)
        {
            starCount = grade - (int)BaseEquipmentItem.GradeColor.Purple_Grade;
        }
        else if (grade > (int)BaseEquipmentItem.GradeColor.Blue_Grade && grade <= (int)BaseEquipmentItem.GradeColor.Blue_Grade3)
        {
            starCount = grade - (int)BaseEquipmentItem.GradeColor.Blue_Grade;
        }
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < starCount);
        }
    }
}
