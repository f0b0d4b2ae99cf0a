/*
 * Adds a screen-pixel hit rectangle to a plane: SetButtonRange stores an offset and size, and each
 * LateUpdate moves the rectangle's corner to the camera's projection of the object.
 */
using UnityEngine;

public class TPPlaneButton : TPPlane {
	
	Rect Range;
	Vector2 startOffset;

    /// <summary>
    /// For example, the object projecting to (100, 200) with offset (-20, -10) gives a corner at
    /// (80, 190). With no main camera the previous Range is kept.
    /// </summary>
    public void RefreshButtonRange()
    {
        if (Camera.main == null)
        {
            return;
        }
        Vector3 sPoint= Camera.main.WorldToScreenPoint(thisTransform.position);
        Range.x = sPoint.x + startOffset.x;
        Range.y = sPoint.y + startOffset.y;
    }

    public void Show()
    {
        this.Active(true);
    }
    public void HideAndUp()
    {
        this.Active(false);
    }

    /// <summary>
    /// Unlike IsPointInButton, this counts a hit only while the object is active.
    /// </summary>
    public bool IsButtonDown(Vector2 check)
    {
        if(this.gameObject.active && Range.Contains(check))
        {
            return true;
        }
        return false;
    }
    public bool IsPointInButton(Vector2 check)
    {
        return Range.Contains(check);
    }

    public void SetButtonRange(Rect newRange)
    {
        this.startOffset.x = newRange.x;
        this.startOffset.y = newRange.y;
        this.Range.width = newRange.width;
        this.Range.height = newRange.height;
        RefreshButtonRange();
    }
    public Rect GetButtonRange()
    {
        return Range;
    }

    void LateUpdate()
    {
        RefreshButtonRange();
        base.TPObjectLateUpdate();
    }
}
