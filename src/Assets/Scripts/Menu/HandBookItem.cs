/*
 * Represents one clickable handbook entry that stores an index, type and level and raises
 * ItemOnClick with its index and type when clicked. ShowGradeName maps a numeric grade to a
 * colour, activates only the matching one of four name labels, and can light one highlight effect.
 */
using UnityEngine;
public class HandBookItem : MonoBehaviour {
	public delegate void handBookItemClickHandler (int index, int type);

    public event handBookItemClickHandler ItemOnClick;

    public UISprite sprite;

    public UILabel whiteName;
    public UILabel greenName;
    public UILabel blueName;
    public UILabel purpleName;

    public GradeView gradeView;

    public GameObject blueLight;
    public GameObject pinkLight;
    private int index;

    private int type;

    private int level;
    public int Index
    {
        get {
            return index;
        }
        set {
            index = value;
        }
    }

    public int Type
    {
        get {
            return type;
        }
        set {
            type = value;
        }
    }

    public int Level
    {
        get {
            return level;
        }
        set {
             level = value;
        }
    }

    public void OnClick ()
    {
        // Passes back the values set by the owner, so Index and Type must be assigned before
        // clicks arrive.
        ItemOnClick (index, type);
    }

    public BaseEquipmentItem.GradeColor ShowGradeName(int grade, string white = "", string green = "", string blue = "", string purplue = "", bool needSE = false)
    {
        // The visible label is chosen from the integer value of the converted colour: 3 to 6 shows
        // blue and 7 to 10 shows purple.
        BaseEquipmentItem.GradeColor gradeColor = ConvertItemGradeColor(grade);
        bool whiteActive = false, greenActive = false, blueActive = false, purpleActive = false;
        whiteActive = (gradeColor == BaseEquipmentItem.GradeColor.White_Grade);
        greenActive = (gradeColor == BaseEquipmentItem.GradeColor.Green_Grade);
        blueActive = ((int)gradeColor >= 3 && (int)gradeColor <= 6);
        purpleActive = ((int)gradeColor >= 7 && (int)gradeColor <= 10);
        // All four texts are written on every call; only activation decides which one is seen.
        whiteName.text = white;
        greenName.text = green;
        blueName.text = blue;
        purpleName.text = purplue;
        whiteName.gameObject.SetActive(whiteActive);
        greenName.gameObject.SetActive(greenActive);
        blueName.gameObject.SetActive(blueActive);
        purpleName.gameObject.SetActive(purpleActive);

        // Both lights are turned off first, so a call without needSE clears any effect left by an
        // earlier call.
        if (blueLight != null)
        blueLight.SetActive(false);

        if (pinkLight != null)
        pinkLight.SetActive(false);

        if (needSE)
        {
            // At most one light is lit, with blue checked before pink, and a missing light object
            // is simply skipped.
            if (blueActive && blueLight != null)
            {
                blueLight.SetActive(true);
            }
            else if (purpleActive && pinkLight != null)
            {
                pinkLight.SetActive(true);
            }
        }
        return gradeColor;
    }

    public void HideGradeName()
    {
        whiteName.gameObject.SetActive(false);
        greenName.gameObject.SetActive(false);
        blueName.gameObject.SetActive(false);
        purpleName.gameObject.SetActive(false);
    }

    // 转换颜色
    private BaseEquipmentItem.GradeColor ConvertItemGradeColor(int grade)
    {
        BaseEquipmentItem.GradeColor quality = BaseEquipmentItem.GradeColor.White_Grade;

        // Grade 1 is white, 2 is green and 3 to 6 are blue. Every other value, including 0,
        // negatives and 7, is purple.
        if (grade == 1)
        {
            quality = BaseEquipmentItem.GradeColor.White_Grade;
        }
        else if (grade == 2)
        {
            quality = BaseEquipmentItem.GradeColor.Green_Grade;
        }
        else if (grade >= 3 && grade <= 6)
        {
            quality = BaseEquipmentItem.GradeColor.Blue_Grade;
        }
        else
        {
            quality = BaseEquipmentItem.GradeColor.Purple_Grade;
        }

        return quality;
    }
}
