namespace Autodesk.Catalyst.Freeway.CommandFramework
{
    /// 
    /// <summary>
    /// Ribbon option behavior for two options, on and off: the button stays pressed while the
    /// first option is active, and a click switches to the other.
    /// </summary>
    /// 
    public class RibbonOnOffToggleBehavior : RibbonCircularToggleBehavior
    {
        public override void UpdateRibbonControl()
        {
            if (mButton == null || mActiveOption == null)
            {
                return;
            }
            mButton.Icon = mOptionRibbonIcons[mOptions.First.Value];
            mButton.Text = mOptionRibbonTexts[mOptions.First.Value];
            mButton.Pressed = mActiveOption == mOptions.First;
        }
    }
}
