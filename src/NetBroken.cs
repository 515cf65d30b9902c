/*
 * Shows the no-network screen, pulsing the tap label's alpha while it is enabled. CloseWindow
 * returns to MainPage.
 */
using UnityEngine;

public class NetBroken : View
{
    public Label TapLabel;

    public override void OnViewEnabled()
    {
        base.OnViewEnabled();
        PrepareStart = true;
        diff = 0;
        alpha = 0;
    }

    public override void OnViewDisabled()
    {
        base.OnViewDisabled();
        PrepareStart = false;
    }

    bool PrepareStart = false;

    float alpha;
    float diff = 0;

    public override void LateUpdate()
    {
        base.LateUpdate();

        // The direction flips at the bounds, so alpha ramps from 0 to 1 and back, about one second
        // each way. It may overshoot a bound by one frame's delta.
        if (PrepareStart)
        {
            if (alpha >= 1)
            {
                diff = -Time.deltaTime;
            }
            else if (alpha <= 0)
            {
                diff = Time.deltaTime;
            }

            alpha += diff;

            TapLabel.GetComponent<UIWidget>().alpha = alpha;
        }
    }

    public void CloseWindow()
    {
        ViewSwitcher.GetSwitcher("Change").SwitchTo("MainPage", true, true);
    }
}
