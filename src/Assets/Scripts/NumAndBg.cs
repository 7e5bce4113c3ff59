/*
 * Shows a count badge: zero hides the whole object, while any other number shows it with that
 * number as text.
 */
using UnityEngine;

public class NumAndBg : MonoBehaviour 
{
    public UILabel label;
    public int number;

    public void SetNum(int num)
    {
        number = num;

        // On zero the label keeps its old text, e.g. SetNum(3) then SetNum(0) hides a label still
        // reading 3.
        if (num == 0)
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            label.text = num.ToString();
        }        
    }
}
