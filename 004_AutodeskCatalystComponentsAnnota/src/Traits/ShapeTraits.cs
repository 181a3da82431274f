using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// Position information about the Shape.
    /// </summary>
    internal class ShapeTraits
    {
        /// <summary>
        /// Position trait type.
        /// </summary>
        public class PositionTraitType : Components.Interfaces.Traits.Point3dTraitType
        {
            /// <summary>
            /// Initialize an instance of the PositionTraitType class.
            /// </summary>
            internal PositionTraitType() : base("Components-Annotations-Shape-Position", "Position")
            {
            }

            /// <summary>
            /// A thread-safe singleton instance of the PositionTraitType.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();
        }

        /// <summary>
        /// The position trait of the shape.
        /// </summary>
        public class PositionTrait : Components.Interfaces.Traits.Point3dTrait
        {
            /// <summary>
            /// Initializes an instance of the PositionTrait class. The instance
            /// does not have an owner and thus does not have a value. This
            /// constructor is typically only used by the storage system.
            /// </summary>
            /// <param name="context">The context to use when activating the
            /// instance.</param>
            public PositionTrait(IRegisteredTypeActivationContext context) : 
                base(context)
            {
            }

            /// <summary>
            /// Initializes an instance of the PositionTrait class. The instance
            /// does not notify the owner when the value changes.
            /// </summary>
            /// <param name="owner">The object that owns the trait. May not be
            /// null.</param>
            /// <param name="value">The initial value.</param>
            public PositionTrait(ITraitOwner owner, Point3d value) : 
                base(owner, value)
            {
            }

            /// <summary>
            /// See base class.
            /// </summary>
            protected override Components.Interfaces.Traits.Trait<Point3d> newInstance()
            {
                // The copy keeps the same owner and the current value, so it is a duplicate of
                // this trait rather than a fresh, ownerless one.
                return new PositionTrait(Owner, Value);
            }

            /// <summary>
            /// Gets the trait's type.
            /// </summary>
            public override ITraitType Type
            {
                // The type identifies this trait by the key
                // "Components-Annotations-Shape-Position", which is distinct from the image block
                // position key.
                get
                {
                    // Every shape position trait returns the one shared type instance, so type
                    // comparisons between these traits match by reference.
                    return PositionTraitType.Instance;
                }
            }
        }
    }
}
