/*
 * Routes NGUI drag, press and scroll events from one collider to a vertical UIScrollView or a
 * horizontal SimpleTabScrollView. The drag direction is locked once per gesture: OnDrag sets the
 * lock, and OnDragEnd or a release clears it.
 */
using UnityEngine;

public class DragDispatch : MonoBehaviour 
{
    public enum Movement
    {
        none = 0,
        vertical,
        horizontal,
    }

    public UIScrollView VerticalSV;
    public SimpleTabScrollView HorizontalSV;
    private Movement movement = Movement.none;

    public void OnDrag(Vector2 delta)
    {
        // Nothing moves until the touch has travelled more than 10 units on either axis since it
        // began.
        if (Mathf.Abs(UICamera.currentTouch.totalDelta.x) > 10 || Mathf.Abs(UICamera.currentTouch.totalDelta.y) > 10)
        {
            if (HorizontalSV == null)
            {
                HorizontalSV = this.GetComponentInParent<SimpleTabScrollView>();
            }

            // The first axis to dominate wins and stays locked; a tie, such as a total delta of
            // (12, 12), counts as horizontal.
            if (Mathf.Abs(UICamera.currentTouch.totalDelta.x) >= Mathf.Abs(UICamera.currentTouch.totalDelta.y) && movement == Movement.none)
            {
                movement = Movement.horizontal;
            }
            else if (Mathf.Abs(UICamera.currentTouch.totalDelta.x) < Mathf.Abs(UICamera.currentTouch.totalDelta.y) && movement == Movement.none)
            {
                movement = Movement.vertical;
            }

            if (movement == Movement.horizontal)
            {
                // Horizontal falls back to vertical when no tab view is found or it cannot drag,
                // and it stays vertical for the rest of the gesture.
                if (HorizontalSV == null || !HorizontalSV.CanDrag)
                {
                    movement = Movement.vertical;
                }
            }

            if (movement == Movement.vertical)
            {
                if (VerticalSV)
                {
                    VerticalSV.Drag();
                }
            }
            if (movement == Movement.horizontal)
            {
                if (HorizontalSV)
                {
                    // Past half the collider width each step is quartered: with a 300-wide
                    // collider, dragging beyond 150 moves the tabs at a quarter rate.
                    if (Mathf.Abs(UICamera.currentTouch.totalDelta.x) > Mathf.Abs(GetComponent<BoxCollider>().size.x / 2))
                    {
                        delta.x = delta.x / 4;
                    }

                    HorizontalSV.Drag(delta);
                }
            }
        }
    }

    public void OnDragEnd()
    {
        if (movement == Movement.horizontal)
        {
            Vector2 totalDelta = UICamera.currentTouch.totalDelta;
            if (HorizontalSV)
            {
                // Releasing beyond a third of the collider width changes the page, with leftward
                // drags counting as previous. Shorter drags spring back.
                if (Mathf.Abs(totalDelta.x) > Mathf.Abs(GetComponent<BoxCollider>().size.x / 3))
                {
                    bool isMovePrev = totalDelta.x < 0 ? true : false;
                    HorizontalSV.DragEnd(isMovePrev);
                }
                else
                {
                    HorizontalSV.SpringToOrigin();
                }
            }
        }
        movement = Movement.none;
    }

    public void OnPress(bool pressed)
    {
        if (!pressed)
        {
            movement = Movement.none;
        }

        if (VerticalSV)
        {
            VerticalSV.Press(pressed);
        }
    }

    public void OnScroll(float delta)
    {
        if (VerticalSV)
        {
            VerticalSV.Scroll(delta);
        }
    }
}
