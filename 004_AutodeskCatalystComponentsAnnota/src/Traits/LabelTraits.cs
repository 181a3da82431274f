/*
 * Defines the label trait kinds as nested pairs. Each type class passes a key prefixed with
 * Components-Annotations- and a short name to its typed base, and exposes one static Instance. Its
 * partner trait class holds a value of the matching kind: color, float, Guid, bool, RTF string,
 * Size or Point3d. Every trait class has an activation constructor and an owner-and-value
 * constructor. It overrides newInstance to produce a trait of the same class with the same Owner
 * and Value. It reports its kind through Type by returning its type's Instance, so traits sharing
 * a base class are told apart by that object.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Color = System.Drawing.Color;

using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    #region LabelTraits
    /// <summary>
    /// A collection of all LabelTraits
    /// </summary>
    public class LabelTraits
    {
        #region FillColor Trait
        
        /// <summary>
        /// Establishes the type of the FillColorTrait
        /// </summary>
        public class LabelFillColorTraitType : ColorTraitType
        {
            /// <summary>
            /// The object every LabelFillColorTrait returns from Type. The constructor is internal,
            /// so only code in this assembly can create another one.
            /// </summary>
            internal static LabelFillColorTraitType Instance = new LabelFillColorTraitType();

            /// <summary>
            /// The fill color kind reuses ColorTraitType. Only the key and the short name FillColor
            /// set it apart.
            /// </summary>
            internal LabelFillColorTraitType()
                : base("Components-Annotations-Label-FillColor",
                       "FillColor")
            { }
        }

        /// <summary>
        /// The Fill color trait.
        /// 
        /// NOTE:  This trait should never be applied or accessed directly, rather it should
        ///        always go through the LabelBase class, which mediates the traits and 
        ///        styles.
        /// </summary>
        public class LabelFillColorTrait : FillColorTrait
        {
            /// <summary> 
            /// Activation constructor.  
            /// </summary> 
            /// <param name="context"> Activation Context </param> 
            public LabelFillColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            /// <summary>
            /// Sets the owner and the initial color. newInstance uses this to build copies.
            /// </summary>
            public LabelFillColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            { }

            /// <summary>
            /// Building the concrete subclass keeps the copy a LabelFillColorTrait, so its Type is
            /// still the label fill color type and not whatever the base class reports.
            /// </summary>
            protected override Trait<Color> newInstance()
            {
                return new LabelFillColorTrait(Owner, Value); 
            }

            /// <summary>
            /// Overriding Type is what separates label fill colors from other FillColorTrait
            /// subclasses, which share the same value kind.
            /// </summary>
            public override ITraitType Type
            {
                get { return LabelFillColorTraitType.Instance; }
            }
        }

        #endregion

        #region LineColor Trait

        /// <summary>
        /// Establishes the type of the LineColorTrait
        /// </summary>
        public class LabelLineColorTraitType : ColorTraitType
        {
            /// <summary>
            /// Singleton kind for label line colors, built the same way as the fill color kind but
            /// with its own key.
            /// </summary>
            internal static LabelLineColorTraitType Instance = new LabelLineColorTraitType();

            internal LabelLineColorTraitType()
                : base("Components-Annotations-Label-LineColor",
                       "LineColor")
            { }
        }

        /// <summary>
        /// The line color trait.
        ///
        /// NOTE:  This trait should never be applied or accessed directly, rather it should
        ///        always go through the PolyLineBase class, which mediates the traits and 
        ///        styles.
        /// </summary>
        public class LabelLineColorTrait : LineColorTrait
        {
            /// <summary> 
            /// Activation constructor.  
            /// </summary> 
            /// <param name="context"> Activation Context </param> 
            public LabelLineColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            public LabelLineColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            { }

            /// <summary>
            /// Returns a LabelLineColorTrait with the current Owner and Value, so the copy keeps
            /// the line color kind.
            /// </summary>
            protected override Trait<Color> newInstance()
            {
                return new LabelLineColorTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelLineColorTraitType.Instance; }
            }
        }
        #endregion

        #region LineWeight Trait

        /// <summary>
        /// Establishes the type of the LineWeightTrait
        /// </summary>
        public class LabelLineWeightTraitType : FloatTraitType
        {
            /// <summary>
            /// Singleton kind for the float line weight. Its constructor is internal, like the two
            /// color kinds above.
            /// </summary>
            internal static LabelLineWeightTraitType Instance = new LabelLineWeightTraitType();

            internal LabelLineWeightTraitType()
                : base("Components-Annotations-Label-LineWeight", 
                       "LineWeight")
            { }
        }

        /// <summary>
        /// The label line weight trait.
        /// 
        /// NOTE:  This trait should never be applied or accessed directly, rather it should
        ///        always go through the LabelBase class, which mediates the traits and 
        ///        styles.
        /// </summary>
        public class LabelLineWeightTrait : FloatTrait
        {
            /// <summary> 
            /// Activation constructor.  
            /// </summary> 
            /// <param name="context"> Activation Context </param> 
            public LabelLineWeightTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            /// <summary>
            /// The weight is stored as a float. Nothing here limits its range.
            /// </summary>
            public LabelLineWeightTrait(ITraitOwner owner, float value)
                : base(owner, value)
            { }

            /// <summary>
            /// The copy carries the same Owner and weight and keeps LabelLineWeightTraitType as its
            /// kind.
            /// </summary>
            protected override Trait<float> newInstance()
            {
                return new LabelLineWeightTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelLineWeightTraitType.Instance; }
            }
        }

        #endregion

        #region Trait - Shape Type

        /// <summary>
        /// Kind for the label's shape Guid. Unlike the kinds above, its constructor is public.
        /// Instance stays internal and is the object LabelShapeGuidTrait.Type returns.
        /// </summary>
        public class LabelShapeGuidTraitType : GuidTraitType
        {
             internal static LabelShapeGuidTraitType Instance = new LabelShapeGuidTraitType();

             public LabelShapeGuidTraitType()
                 : base("Components-Annotations-Label-ShapeType", "ShapeType")
             {}
        }

        public class LabelShapeGuidTrait : GuidTrait
        {
            public LabelShapeGuidTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            /// <summary>
            /// The shape is selected by the Guid value alone. No check is made on which Guid is
            /// passed.
            /// </summary>
            public LabelShapeGuidTrait(ITraitOwner owner, Guid value)
                : base(owner, value)
            { }

            /// <summary>
            /// Copies Owner and the Guid into a new LabelShapeGuidTrait.
            /// </summary>
            protected override Trait<Guid> newInstance()
            {
                return new LabelShapeGuidTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelShapeGuidTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - Shape Auto Fit

        /// <summary>
        /// Bool kind for the AutoFit setting. Its constructor is public, while its Instance is
        /// internal.
        /// </summary>
        public class LabelAutoFitTraitType : BoolTraitType
        {
             internal static LabelAutoFitTraitType Instance = new LabelAutoFitTraitType();

             public LabelAutoFitTraitType() : base("Components-Annotations-Label-AutoFit", "AutoFit") { }
        }

        public class LabelAutoFitTrait : BoolTrait
        {
            public LabelAutoFitTrait(IRegisteredTypeActivationContext context) : base(context) {}

            public LabelAutoFitTrait(ITraitOwner owner, bool value) : base(owner, value) {}

            /// <summary>
            /// Produces a LabelAutoFitTrait with the same Owner and flag, so the AutoFit kind
            /// survives copying.
            /// </summary>
            protected override Trait<bool> newInstance()
            {
                return new LabelAutoFitTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelAutoFitTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - Shape RTF String

        
        /// <summary>
        /// Kind for the label's rich text, built on RTFStringTraitType with the RTFString short
        /// name.
        /// </summary>
        public class LabelRTFStringTraitType : RTFStringTraitType
        {
            internal static LabelRTFStringTraitType Instance = new LabelRTFStringTraitType();

            public LabelRTFStringTraitType()
                : base("Components-Annotations-Label-RTFString", "RTFString")
            { }
        }

        public class LabelRTFStringTrait : RTFStringTrait
        {
            public LabelRTFStringTrait(IRegisteredTypeActivationContext context) : base(context) { }

            /// <summary>
            /// Accepts the text as a plain string. This class does no parsing or validation of it.
            /// </summary>
            public LabelRTFStringTrait(ITraitOwner owner, string value)
                : base(owner, value)
            { }

            /// <summary>
            /// The copy is built from the same Owner and Value references passed to the
            /// constructor.
            /// </summary>
            protected override Trait<string> newInstance()
            {
                return new LabelRTFStringTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelRTFStringTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - InscribedBoundingBox

        /// <summary>
        /// The inscribed and circumscribed box kinds both derive from BoundingBoxTraitType and hold
        /// a Size. Only their keys and Instance objects differ, so Type is the only thing that
        /// tells the two traits apart.
        /// </summary>
        public class LabelInscribedBoundingBoxTraitType : BoundingBoxTraitType
        {
            internal static LabelInscribedBoundingBoxTraitType Instance = new LabelInscribedBoundingBoxTraitType();
            public LabelInscribedBoundingBoxTraitType()
                : base("Components-Annotations-Label-InscribedBoundingBox", "InscribedBoundingBox") { }
        }

        public class LabelInscribedBoundingBoxTrait : BoundingBoxTrait
        {
            public LabelInscribedBoundingBoxTrait(IRegisteredTypeActivationContext context) : base(context) { }

            /// <summary>
            /// Value is a Size, a width and height with no position.
            /// </summary>
            public LabelInscribedBoundingBoxTrait(ITraitOwner owner, Size value) : base(owner, value) { }

            protected override Trait<Size> newInstance()
            {
                return new LabelInscribedBoundingBoxTrait(Owner, Value);
            }

            /// <summary>
            /// Returns the inscribed kind. Code that mixes up the two box traits would read the
            /// wrong Size.
            /// </summary>
            public override ITraitType Type
            {
                get { return LabelInscribedBoundingBoxTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - CircumscribedBoundingBox

        /// <summary>
        /// Singleton kind for the circumscribed box. Like the inscribed one, its constructor is
        /// public.
        /// </summary>
        public class LabelCircumscribedBoundingBoxTraitType : BoundingBoxTraitType
        {
            internal static LabelCircumscribedBoundingBoxTraitType Instance = new LabelCircumscribedBoundingBoxTraitType();
            public LabelCircumscribedBoundingBoxTraitType()
                : base("Components-Annotations-Label-CircumscribedBoundingBox", "CircumscribedBoundingBox") { }
        }

        public class LabelCircumscribedBoundingBoxTrait : BoundingBoxTrait
        {
            public LabelCircumscribedBoundingBoxTrait(IRegisteredTypeActivationContext context) : base(context) { }

            public LabelCircumscribedBoundingBoxTrait(ITraitOwner owner, Size value) : base(owner, value) { }

            /// <summary>
            /// Copies keep the circumscribed kind and the same Owner and Size.
            /// </summary>
            protected override Trait<Size> newInstance()
            {
                return new LabelCircumscribedBoundingBoxTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelCircumscribedBoundingBoxTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - NoBorder

        /// <summary>
        /// Bool kind whose key and short name both end in NoBorderTrait, while most other keys end
        /// with the bare property name.
        /// </summary>
        public class LabelNoBorderTraitType : BoolTraitType
        {
            internal static LabelNoBorderTraitType Instance = new LabelNoBorderTraitType();
            public LabelNoBorderTraitType()
                : base("Components-Annotations-Label-NoBorderTrait", "NoBorderTrait") { }
        }

        public class LabelNoBorderTrait : BoolTrait
        {
            public LabelNoBorderTrait(IRegisteredTypeActivationContext context) : base(context) { }

            public LabelNoBorderTrait(ITraitOwner owner, bool value) : base(owner, value) { }

            /// <summary>
            /// Produces a LabelNoBorderTrait with the same Owner and flag.
            /// </summary>
            protected override Trait<bool> newInstance()
            {
                return new LabelNoBorderTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelNoBorderTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - ImageLabel AspectRatio
        /// <summary>
        /// This kind's key uses the Components-Annotations-ImageLabel- prefix rather than the Label
        /// prefix of the kinds above.
        /// </summary>
        public class ImageLabelLockAspectRatioTraitType : BoolTraitType
        {
            /// <summary>
            /// Qualifying with LabelTraits resolves to the same nested types as the unqualified
            /// names used in the other sections.
            /// </summary>
            internal static LabelTraits.ImageLabelLockAspectRatioTraitType Instance = new LabelTraits.ImageLabelLockAspectRatioTraitType();
            public ImageLabelLockAspectRatioTraitType()
                : base("Components-Annotations-ImageLabel-LockAspectRatio", "LockAspectRatio") { }
        }

        public class ImageLabelLockAspectRatioTrait : BoolTrait
        {
            public ImageLabelLockAspectRatioTrait(IRegisteredTypeActivationContext context) : base(context) { }

            public ImageLabelLockAspectRatioTrait(ITraitOwner owner, bool value) : base(owner, value) { }

            /// <summary>
            /// The copy stays an ImageLabelLockAspectRatioTrait with the same Owner and flag.
            /// </summary>
            protected override Trait<bool> newInstance()
            {
                return new LabelTraits.ImageLabelLockAspectRatioTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelTraits.ImageLabelLockAspectRatioTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - AlwaysOnTop

        /// <summary>
        /// Bool kind for the AlwaysOnTop setting, with a public constructor and an internal
        /// Instance.
        /// </summary>
        public class LabelAlwaysOnTopTraitType : BoolTraitType
        {
            internal static LabelAlwaysOnTopTraitType Instance = new LabelAlwaysOnTopTraitType();
            public LabelAlwaysOnTopTraitType()
                : base("Components-Annotations-Label-AlwaysOnTop", "AlwaysOnTop") { }
        }

        public class LabelAlwaysOnTopTrait : BoolTrait
        {
            public LabelAlwaysOnTopTrait(IRegisteredTypeActivationContext context) : base(context) { }

            public LabelAlwaysOnTopTrait(ITraitOwner owner, bool value) : base(owner, value) { }

            /// <summary>
            /// Produces a LabelAlwaysOnTopTrait with the same Owner and flag.
            /// </summary>
            protected override Trait<bool> newInstance()
            {
                return new LabelAlwaysOnTopTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return LabelAlwaysOnTopTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - Position
        /// <summary>
        /// Establishes the type of the PositionTrait
        /// </summary>
        public class PositionTraitType : Point3dTraitType
        {
            /// <summary>
            /// Singleton kind for a label's 3D position. Its constructor is internal, like the
            /// color and weight kinds.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();

            internal PositionTraitType()
                : base("Components-Annotations-Label-Position", "Position")
            { }

        }

        /// <summary>
        /// An annotation's position.
        /// </summary>
        public class PositionTrait : Point3dTrait
        {
            /// <summary> 
            /// Activation constructor.  
            /// </summary> 
            /// <param name="context"> Activation Context </param> 
            public PositionTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            /// <summary>
            /// Stores the position as a Point3d with the given owner.
            /// </summary>
            public PositionTrait(ITraitOwner owner, Point3d value)
                : base(owner, value)
            { }

            /// <summary>
            /// The copy keeps the same Owner and Point3d and reports PositionTraitType through
            /// Type.
            /// </summary>
            protected override Trait<Point3d> newInstance()
            {
                return new PositionTrait(Owner, Value);
            }

            public override ITraitType Type
            {
                get { return PositionTraitType.Instance; }
            }
        }
        #endregion

        #region Trait - Halo
        /// <summary>
        /// Establishes the type of the HaloGapTrait
        /// </summary>
        public class HaloGapTraitType : FloatTraitType
        {
            /// <summary>
            /// Singleton float kind for the halo gap, with an internal constructor.
            /// </summary>
            internal static HaloGapTraitType Instance = new HaloGapTraitType();

            internal HaloGapTraitType()
                : base("Components-Annotations-Label-HaloGap", "HaloGap")
            { }


        }

        /// <summary>
        /// Label Halo GaP trait
        /// </summary>
        public class HaloGapTrait : FloatTrait
        {
            public HaloGapTrait(IRegisteredTypeActivationContext context)
                : base(context)
            { }

            /// <summary>
            /// The gap is a float. This class applies no unit conversion or range check to it.
            /// </summary>
            public HaloGapTrait(ITraitOwner owner, float value)
                : base(owner, value)
            { }

            /// <summary>
            /// Returns a HaloGapTrait with the current Owner and gap value.
            /// </summary>
            protected override Trait<float> newInstance()
            {
                return new HaloGapTrait(Owner, Value);
            }

            /// <summary>
            /// Separates the halo gap from the line weight, which shares the same FloatTrait base.
            /// </summary>
            public override ITraitType Type
            {
                get { return HaloGapTraitType.Instance; }
            }
        }
        #endregion
    }
    #endregion
}
