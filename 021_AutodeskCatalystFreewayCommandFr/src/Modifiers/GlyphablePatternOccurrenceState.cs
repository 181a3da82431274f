/*
 * Keeps one clickable glyph per rectangular-pattern occurrence and reports clicks as suppress
 * requests. UpdateGlyphPosition matches the stored OccurrenceInfo list against a dictionary of
 * occurrence positions, moving, adding or dropping glyphs so the list follows the dictionary. The
 * suppress switch decides whether glyphs are active. Activation, deactivation and the switch each
 * show or hide glyphs, and the selection handler is attached whenever a glyph turns active and
 * detached whenever it turns inactive. A click finds the glyph by its ID and fires
 * SuppressPatternInstanceCommandEventArgs carrying the occurrence ID and its CanBeSuppress flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using cmpm = Autodesk.Catalyst.Components.Core.Math;
using System.Windows.Forms;
using Autodesk.Catalyst.Freeway.UI.Controls.Common;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Controls;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using System.Drawing;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events;
using Autodesk.Catalyst.Freeway.Components.ComponentUtility;
using Autodesk.Catalyst.Freeway.UI.CommandFramework;
using Autodesk.Catalyst.Components.OverlayControls.Glyph;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces.Names;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    class OccurrenceInfo
    {
        private int mOccurrencId;
        private FreewayGlyph mGlyph;
        
        // Check if this kind of occurance can be suppress 
        private bool mbCanSuppress;
        /// <summary>
        /// Pairs an occurrence ID with its glyph. A new entry starts as suppressible and stays so
        /// until UpdateGlyphPosition finds its ID in the suppressed list.
        /// </summary>
        public OccurrenceInfo(int occID, FreewayGlyph glyph)
        {
            mOccurrencId = occID;
            mGlyph = glyph;
            mbCanSuppress = true;
        }

        public int OccurrencID
        {
            get { return mOccurrencId; }
        }

        public FreewayGlyph Glyph
        {
            get { return mGlyph; }
        }
        public string GlyphId
        {
            get { return mGlyph.GlyphID; }
        }
        public bool CanBeSuppress
        {
            get { return mbCanSuppress; }
            set { mbCanSuppress = value; }
        }

    }
    /// <summary>
    /// CommandState for the command that deals with "Pattern Occurrence" aspect of Rectangular pattern command.
    /// </summary>
    public class GlyphablePatternOccurrenceState : FreewayCommandState
    {
        /// <summary>
        /// When false, glyphs are still created and positioned but stay inactive, with no selection
        /// handler attached.
        /// </summary>
        private bool mSuppressSwitchOn = false;
        
        private List<OccurrenceInfo> mOccurrenceInfoList = new List<OccurrenceInfo>();

        /// <summary>
        /// Constructor for PatternInstanceState
        /// </summary>
        /// <param name="application"></param>
        /// <param name="interactor"></param>
        public GlyphablePatternOccurrenceState(Autodesk.Catalyst.Components.Framework.Objects.Application application, FreewayCmdInteractor interactor, bool bSuppressSwitchOn)
            : base(application, interactor)
        {
            mSuppressSwitchOn = bSuppressSwitchOn;
            SelectionDependent = false;
        }

        /// <summary>
        /// A fresh activation drops glyphs left from an earlier run. A resume re-shows them only if
        /// the switch is on.
        /// </summary>
        internal override void Activate(bool resuming)
        {
            base.Activate(resuming);
            if (!resuming)
            {
                mOccurrenceInfoList.Clear();
            }
            else
            {
                if (mSuppressSwitchOn)
                {
                    ShowAllGlyphs();
                }
            }
        }

        /// <summary>
        /// Both branches run for a permanent deactivation, but HideAllGlyphs only touches active
        /// glyphs, so a second call changes nothing. Only a permanent deactivation forgets the
        /// glyphs.
        /// </summary>
        internal override void Deactivate(bool temporary)
        {
            base.Deactivate(temporary);

            if (temporary)
            {
                HideAllGlyphs();
            }

            if (!temporary && mOccurrenceInfoList != null)
            {
                // Turn off the HUD.
                HideAllGlyphs();
                mOccurrenceInfoList.Clear();
            }
        }


        public void SuppressSwitchOn(bool bSuppressSwitchOn)
        {
            mSuppressSwitchOn = bSuppressSwitchOn;

            if (mSuppressSwitchOn)
            {
                ShowAllGlyphs();
            }
            else
            {
               HideAllGlyphs();
            }
        }

        /// <summary>
        /// Each glyph gets a name built from the occurrence ID, and the click handler uses that
        /// name to find the occurrence again. The on and off icons are the same image, and
        /// UpdateGlyphPosition may swap both later.
        /// </summary>
        private void AddOccurance(int occuranceID, cmpm.Point3d position)
        {
            Bitmap onIcon = UI.CommandFramework.PlugIn.Statics.SuppressPatternImage;
            Bitmap offIcon = UI.CommandFramework.PlugIn.Statics.SuppressPatternImage;
            string strGlyphName = GlyphNames.RectangularPatternGlyph + occuranceID.ToString();

            FreewayGlyphStruct gIn = new FreewayGlyphStruct(onIcon, offIcon, position, strGlyphName);
            FreewayGlyph m = new FreewayGlyph(mApplication, gIn);

            m.GlyphPositionType = Glyph.GlyphPositionTypeEnum.Automatic;

            m.Active = mSuppressSwitchOn;

            // Set and make Glyph available 
            if (m.Active)
            {
                // The handler is attached only for an active glyph. ShowAllGlyphs and
                // UpdateGlyphPosition attach it later when they activate the glyph, so each glyph
                // has one subscription while active.
                m.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
            }

            // Add the glyph into the list
            OccurrenceInfo occInfo = new OccurrenceInfo(occuranceID, m);
            mOccurrenceInfoList.Add(occInfo);
        }

        /// <summary>
        /// For example, if the list holds IDs 1, 2 and 3 and the dictionary holds 2, 3 and 4, glyph
        /// 1 is deactivated and removed, glyphs 2 and 3 move to their new points, and a new glyph
        /// is made for 4. A null dictionary leaves everything unchanged.
        /// </summary>
        public void UpdateGlyphPosition(Dictionary<int, cmpm.Point3d> goodOccurences, List<int> supressedIds)
        {
            if (goodOccurences == null)
                return;

            List<int> addedIds = new List<int>();
            List<OccurrenceInfo> removedOccurences = new List<OccurrenceInfo>();

            cmpm.Point3d point;
            foreach (OccurrenceInfo occInfo in mOccurrenceInfoList)
            {
                point = cmpm.Point3d.kOrigin;
                if (goodOccurences.TryGetValue(occInfo.OccurrencID, out point))
                {
                    occInfo.Glyph.Glyph3DPosition = point;
                    // An occurrence already in the suppressed list is marked as not suppressible
                    // and shows the unsuppress icon, so a click on it reports false.
                    occInfo.CanBeSuppress = !supressedIds.Contains(occInfo.OccurrencID);
                    if (occInfo.CanBeSuppress)
                    {
                        occInfo.Glyph.SetNewIcons(UI.CommandFramework.PlugIn.Statics.SuppressPatternImage, UI.CommandFramework.PlugIn.Statics.SuppressPatternImage);
                    }
                    else
                    {
                        occInfo.Glyph.SetNewIcons(UI.CommandFramework.PlugIn.Statics.UnSuppressPatternImage, UI.CommandFramework.PlugIn.Statics.UnSuppressPatternImage);
                    }
                    // If the glyph is not added to the active list of glyphs, add it...

                    if (mSuppressSwitchOn && !occInfo.Glyph.Active)
                    {
                        occInfo.Glyph.Active = true;
                        occInfo.Glyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
                    }
                    // Records the IDs handled here so the last loop creates glyphs only for
                    // dictionary entries that had none.
                    addedIds.Add(occInfo.OccurrencID);
                }
                else
                {
                    // Removal waits for a second loop because changing a List<T> while enumerating
                    // it throws InvalidOperationException.
                    removedOccurences.Add(occInfo);
                }
            }

            foreach (OccurrenceInfo occInfo in removedOccurences)
            {
                // If it's active before and isn't in the dictionary, it
                // no longer is desired.  Deactivate it.
                occInfo.Glyph.Active = false;
                // A new delegate for the same instance method compares equal to the one added, so
                // this removes the existing subscription.
                occInfo.Glyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
                mOccurrenceInfoList.Remove(occInfo);
            }

            foreach (int occID in goodOccurences.Keys)
            {
                if (!addedIds.Contains(occID))
                {
                    // If the occurrence position doesn't exist...need to add completely new glyph...
                    point = cmpm.Point3d.kOrigin;
                    goodOccurences.TryGetValue(occID, out point);
                    AddOccurance(occID, point);
                    if (supressedIds != null && supressedIds.Contains(occID))
                    {
                        // AddOccurance appends to the list, so the last element is the glyph just
                        // created for this ID.
                        OccurrenceInfo newInfo = mOccurrenceInfoList[mOccurrenceInfoList.Count - 1];
                        newInfo.CanBeSuppress = false;
                        newInfo.Glyph.SetNewIcons(UI.CommandFramework.PlugIn.Statics.UnSuppressPatternImage, UI.CommandFramework.PlugIn.Statics.UnSuppressPatternImage);
                    }
                }
                
            }
        }

        private void ShowAllGlyphs()
        {
            foreach (OccurrenceInfo occInfo in mOccurrenceInfoList)
            {
                if (occInfo.Glyph != null && !occInfo.Glyph.Active)
                {
                    occInfo.Glyph.Active = true;
                    occInfo.Glyph.OnGlyphSelectionEvent += new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
                }
            }
        }

        /// <summary>
        /// Deactivates each active glyph and detaches its handler but keeps the list, so
        /// ShowAllGlyphs can bring the same glyphs back.
        /// </summary>
        public void HideAllGlyphs()
        {
            foreach (OccurrenceInfo occInfo in mOccurrenceInfoList)
            {
                if (occInfo.Glyph != null && occInfo.Glyph.Active)
                {
                    occInfo.Glyph.Active = false;
                    occInfo.Glyph.OnGlyphSelectionEvent -= new FreewayGlyphEventContextHandler(glyph_OnGlyphSelectionEvent);
                }
            }
        }
        #region GLYPH EVENT MANIPULATIONS

        /// <summary>
        /// Stops at the first glyph whose ID matches. A click on a glyph not in the list fires
        /// nothing.
        /// </summary>
        private void glyph_OnGlyphSelectionEvent(Autodesk.Catalyst.Freeway.UI.Controls.Glyph.Events.FreewayGlyphEventContext context)
        {
            foreach (OccurrenceInfo occInfo in mOccurrenceInfoList)
            {
                if (occInfo.GlyphId == context.GlyphItemID)
                {
                    FireCommandStateEvent(new SuppressPatternInstanceCommandEventArgs(occInfo.OccurrencID, occInfo.CanBeSuppress));
                    break;
                }
            }
        }

        
        #endregion

        
    }
}
