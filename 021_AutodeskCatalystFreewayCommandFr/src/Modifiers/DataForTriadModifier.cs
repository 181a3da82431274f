/*
 * A plain data holder for a triad modifier. It carries per-axis offsets and rotations, two
 * behaviour flags, masks for which components are shown and which can be picked, and a coordinate
 * frame of an origin and three axis vectors. The base class receives the selection the modifier
 * acts on.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework.Modifiers;

namespace Autodesk.Catalyst.Freeway.CommandFramework.Modifiers
{
    /// <summary>
    /// Data for a Constraint Modifier
    /// </summary>
    public class DataForTriadModifier : DataForModifier
    {
        public double m_xOffset;
        public double m_yOffset;
        public double m_zOffset;

        public double m_xRotation;
        public double m_yRotation;
        public double m_zRotation;

        public bool m_bAllowReorientation;
        public bool m_bAlignCS;

        /// <summary>
        /// Both component masks start as All, so every part of the triad is visible and selectable
        /// unless a caller narrows them.
        /// </summary>
        public FreewayTriadModifier.ModifierComponentType m_VisibleModifiers = FreewayTriadModifier.ModifierComponentType.All;
        public FreewayTriadModifier.ModifierComponentType m_SelectableComponents = FreewayTriadModifier.ModifierComponentType.All;

        public Point3d m_Origin = new Point3d();
        /// <summary>
        /// The axis vectors default to the world X, Y and Z axes, giving an identity orientation
        /// until a caller assigns a frame.
        /// </summary>
        public Vector3d m_xVect = Vector3d.kAxisX;
        public Vector3d m_yVect = Vector3d.kAxisY;
        public Vector3d m_zVect = Vector3d.kAxisZ;

        public bool m_bHideComponentsWhileDragging = true;  //  set to false to always display the modifier components during a drag
        
        /// <summary>
        /// DataForTriadModifier constructor
        /// </summary>
        public DataForTriadModifier(ModelSelection selectionForModifier)
            : base(selectionForModifier)
        {
        }
    }
}
