using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// ImageBlock position information
    /// </summary>
    internal class ImageBlockTraits
    {
        /// <summary>
        /// ImageBlock position type.
        /// </summary>
        public class PositionTraitType : Components.Interfaces.Traits.Point3dTraitType
        {
            /// <summary>
            /// Initialize an instance of the PositionTraitType class.
            /// </summary>
            internal PositionTraitType() : base("Components-Annotations-ImageBlock-Position", "Position")
            {
            }

            /// <summary>
            /// A thread-safe singleton instance of the PositionTraitType.
            /// </summary>
            internal static PositionTraitType Instance = new PositionTraitType();
        }

        /// <summary>
        /// The position trait of the image block.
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
                // The type key "Components-Annotations-ImageBlock-Position" keeps this trait apart
                // from the shape position trait, even though both display as "Position".
                get
                {
                    // Every image block position trait returns the one shared type instance, so
                    // type comparisons between these traits match by reference.
                    return PositionTraitType.Instance;
                }
            }
        }
    }
}
