/*
 * Slides this element between shown and hidden poses by starting one-shot tweens. Each method runs
 * a position tween from a start pose to a fixed target, and the button variants also run a
 * rotation tween. All calls pass the same 0.5 and 0.1 timing values and no completion callback.
 */
using UnityEngine;
using Style = UITweener.Style;

public class MenuGround : NGUITweener {
    /// <summary>
    /// Starts from the current local Y with X forced to 0, so a call made mid-slide continues from
    /// where the element is and ends at the origin.
    /// </summary>
    public void StartShow() {
        StartTweenerPosition(Style.Once,
            new Vector3(0.0f, gameObject.transform.localPosition.y, 0),
            new Vector3(0.0f, 0.0f, 0),
            0.5f, 0.1f, null);
    }
    /// <summary>
    /// Uses the same start rule as StartShow but ends 220 units lower, at Y -220.
    /// </summary>
    public void StartHide() {
        StartTweenerPosition(Style.Once,
            new Vector3(0.0f, gameObject.transform.localPosition.y, 0),
            new Vector3(0.0f, -220 , 0),
            0.5f, 0.1f, null);
    }
    /// <summary>
    /// Keeps both current X and Y as the start, then moves to (870, -650) while spinning from 180
    /// to 0 degrees about Z; StartHidebutton does the reverse toward (930, -680).
    /// </summary>
    public void StartShowbutton() {
        StartTweenerPosition(Style.Once,
            new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0),
            new Vector3(870, -650, 0),
            0.5f, 0.1f, null);
        StartTweenerRotation(Style.Once,
            new Vector3(0, 0, 180),
            new Vector3(0, 0, 0),
            0.5f, 0.1f, null);
    }
    public void StartHidebutton() {
        StartTweenerPosition(Style.Once,
            new Vector3(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y, 0),
            new Vector3(930, -680, 0),
            0.5f, 0.1f, null);
        StartTweenerRotation(Style.Once,
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 180),
            0.5f, 0.1f, null);   
    }

    /// <summary>
    /// Enters from off the left edge. If Helper.GetScreenWidth returns 1920, X runs from -1160 to
    /// -885 at a fixed Y of 695. StartBackHide uses the same path in reverse.
    /// </summary>
    public void StartBackShow() {
        StartTweenerPosition(Style.Once,
            new Vector3(-Helper.GetScreenWidth() * 0.5f - 200, 695, 0), 
            new Vector3(-Helper.GetScreenWidth() * 0.5f + 75, 695, 0), 
            0.5f, 0.1f, null);
    }
    public void StartBackHide() {
        StartTweenerPosition(Style.Once,
            new Vector3(-Helper.GetScreenWidth() * 0.5f + 75, 695, 0),
            new Vector3(-Helper.GetScreenWidth() * 0.5f - 200, 695, 0),
            0.5f, 0.1f, null);
    }
}
