/*
 * Holds references to a story panel's title, text and skip button.
 */
using UnityEngine;

public class TaskStoryControl : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel storyLabel;
    public UIButton skipButton;
}
