using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework.Measure
{
    /// <summary>
    /// The measurements of the selected entities, one row each: what was measured, its value, and
    /// whether the value is a number that can go to the HUD.
    /// </summary>
    public class FreewayMeasureDialogue
    {
        /// <summary>
        /// One row of the measurements.
        /// </summary>
        public class RowContainer
        {
            public string mInformation;
            public string mValue;
            public bool mbIsNumber;
            public bool mbIsHUDCompatible;
        }

        private Application mApplication;
        private List<RowContainer> mRows = new List<RowContainer>();

        public FreewayMeasureDialogue(Application application)
        {
            mApplication = application;
        }

        public Application Application
        {
            get { return mApplication; }
        }

        public List<RowContainer> Rows
        {
            get { return mRows; }
        }

        public void AddRowContainer(string information, string value, bool isNumber, bool isHUDCompatible)
        {
            mRows.Add(new RowContainer { mInformation = information, mValue = value, mbIsNumber = isNumber, mbIsHUDCompatible = isHUDCompatible });
        }
    }

    /// <summary>
    /// The measure mode: while it is on, the measurements of what is picked are shown in its
    /// dialogue; a command that begins ends it.
    /// </summary>
    public static class FreewaySimpleMeasureMode
    {
        private static FreewayMeasureDialogue mDialogue;

        public static FreewayMeasureDialogue Dialogue
        {
            get { return mDialogue; }
        }

        public static void ActivateMeasureMode(Application application)
        {
            mDialogue = new FreewayMeasureDialogue(application);
        }

        public static void DeActivateMeasureMode()
        {
            mDialogue = null;
        }
    }
}
