/*
 * Filters selection to planar faces whose transformed normal is parallel to a given line, which
 * means faces perpendicular to that line. IsAllowed first asks the general face selection mode and
 * then checks the face's surface. Supported types are taken from the Freeway face selection mode.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Freeway.CommandFramework;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Selectionmodes
{
    class PerpFaceSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Set through Line. While it is null, IsAllowed rejects every face.
        /// </summary>
        Line3d mLine;
        /// <summary>
        /// A single shared object, so a Line set on Instance applies to every caller that uses
        /// Instance.
        /// </summary>
        public static PerpFaceSelectionMode Instance = new PerpFaceSelectionMode();

        public PerpFaceSelectionMode()
        {
        }

        public override bool IsAllowed(object pathEntry)
        {
            bool bAllowed = false;
            bool bFaceSelAllowed =  (Autodesk.Catalyst.Components.Body.Selections.FaceSelectionMode.Instance as FilterSelectionMode).IsAllowed(pathEntry);            
            
            if( bFaceSelAllowed )
            {
                FreewayOccurrencePath path = new FreewayOccurrencePath(pathEntry);
                FreewayFace face = pathEntry as FreewayFace;

                // Only planar Faces are allowed
                if ((face != null) && (face.Surface != null) && 
                        (face.Surface.SurfaceType == SurfaceType.kPlanar))
                {
                    // The normal is moved by the occurrence path's net transformation before the
                    // comparison, so a face in a transformed occurrence is tested with its placed
                    // orientation, within the default tolerance.
                    PlanarEnt planarEnt = face.Surface as PlanarEnt;
                    if (mLine != null)
                        bAllowed = mLine.direction.isParallelTo(path.NetTransformation * planarEnt.normal, Tol.defaultTol);
                }
            }

            return bAllowed;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return (FreewayFaceSelectionMode.Instance as FilterSelectionMode).GetSupportedTypes(contextSelFilter);
        }
        internal Line3d Line
        {
            set { mLine = value; }
        }

    }
}
