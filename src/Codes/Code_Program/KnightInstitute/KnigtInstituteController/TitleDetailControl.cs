/*
 * Holds references to the icon and labels that show the next title's details.
 */
using UnityEngine;

public class TitleDetailControl : MonoBehaviour
{
    public UISprite nextTitleIcon;

    public UILabel nextTitleLabel;

    public UILabel requiredLevelLabel;

    public UILabel taskName;

    public UILabel titleDetailInfo;
}
