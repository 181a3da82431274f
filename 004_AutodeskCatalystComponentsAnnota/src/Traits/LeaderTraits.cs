namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Traits;

    
    /// <summary>
    /// Groups the start, middle and end point trait types for leader lines; each point has one
    /// shared type instance and a trait class that stores a Point3d.
    /// </summary>
    class LeaderTraits
    { 
    /// <summary>
    ///     Leader start point type.
    /// </summary>
    public class StartPointType : Point3dTraitType
    {
        /// <summary>
        ///     Internal constructor to create a single instance.
        /// </summary>
        internal StartPointType()
            : base("Components-Annotations-Leader-StartPoint", "Position")
        {
        }

        /// <summary>
        ///     Gets the single instance of this trait type.
        /// </summary>
        internal static StartPointType Instance = new StartPointType();
    }

    /// <summary>
    ///     This trait stores a point value.
    /// </summary>
    public class StartPointTrait : Point3dTrait
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name = "context" >Registered type activation context.</param>
        public StartPointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        ///     Constructs an instance of the Leader Start Point Trait object with the
        ///     specified owner and value.
        /// </summary>
        /// <param name="owner">
        ///     The trait's owner.
        /// </param>
        /// <param name="value">
        ///     The initial value of this trait.
        /// </param>
        public StartPointTrait(ITraitOwner owner, Autodesk.Catalyst.Components.Core.Math.Point3d value)
            : base(owner, value)
        {
        }

        /// <summary>
        ///     Creates a new instance of this type.
        /// </summary>
        /// <returns>
        ///     The new Leader Start Point Trait instance.
        /// </returns>
        protected override Trait<Autodesk.Catalyst.Components.Core.Math.Point3d> newInstance()
        {
            // The copy keeps the same owner and current value, so a cloned trait stays tied to the
            // original owner.
            return new StartPointTrait(this.Owner, this.Value);
        }

        /// <summary>
        ///     Gets the trait type for this instance.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                // Every start point trait returns the same shared type object, which lets callers
                // identify the trait type by reference.
                return StartPointType.Instance;
            }
        }
    }


    /// <summary>
    ///     Leader end point type.
    /// </summary>
    public class EndPointType : Point3dTraitType
    {
        /// <summary>
        ///     Internal constructor to create a single instance.
        /// </summary>
        internal EndPointType()
            : base("Components-Annotations-Leader-EndPoint", "Position")
        {
        }

        /// <summary>
        ///     Gets the single instance of this trait type.
        /// </summary>
        internal static EndPointType Instance = new EndPointType();
    }

    /// <summary>
    ///     This trait stores a point value.
    /// </summary>
    public class EndPointTrait : Point3dTrait
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name = "context" >Registered type activation context.</param>
        public EndPointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        ///     Constructs an instance of the Leader End Point Trait object with the
        ///     specified owner and value.
        /// </summary>
        /// <param name="owner">
        ///     The trait's owner.
        /// </param>
        /// <param name="value">
        ///     The initial value of this trait.
        /// </param>
        public EndPointTrait(ITraitOwner owner, Autodesk.Catalyst.Components.Core.Math.Point3d value)
            : base(owner, value)
        {
        }

        /// <summary>
        ///     Creates a new instance of this type.
        /// </summary>
        /// <returns>
        ///     The new Leader End Point Trait instance.
        /// </returns>
        protected override Trait<Autodesk.Catalyst.Components.Core.Math.Point3d> newInstance()
        {
            // The copy keeps the same owner and current value of this end point.
            return new EndPointTrait(this.Owner, this.Value);
        }

        /// <summary>
        ///     Gets the trait type for this instance.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                // Every end point trait returns the same shared type object.
                return EndPointType.Instance;
            }
        }
    }

    /// <summary>
    ///     Leader middle point type.
    /// </summary>
    public class MiddlePointType : Point3dTraitType
    {
        /// <summary>
        ///     Internal constructor to create a single instance.
        /// </summary>
        internal MiddlePointType()
            : base("Components-Annotations-Leader-MiddlePoint", "Position")
        {
        }

        /// <summary>
        ///     Gets the single instance of this trait type.
        /// </summary>
        internal static MiddlePointType Instance = new MiddlePointType();
    }

    /// <summary>
    ///     This trait stores a point value.
    /// </summary>
    public class MiddlePointTrait : Point3dTrait
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name = "context" >Registered type activation context.</param>
        public MiddlePointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        ///     Constructs an instance of the Leader Middle Point Trait object with the
        ///     specified owner and value.
        /// </summary>
        /// <param name="owner">
        ///     The trait's owner.
        /// </param>
        /// <param name="value">
        ///     The initial value of this trait.
        /// </param>
        public MiddlePointTrait(ITraitOwner owner, Autodesk.Catalyst.Components.Core.Math.Point3d value)
            : base(owner, value)
        {
        }

        /// <summary>
        ///     Creates a new instance of this type.
        /// </summary>
        /// <returns>
        ///     The new Leader Middle Point Trait instance.
        /// </returns>
        protected override Trait<Autodesk.Catalyst.Components.Core.Math.Point3d> newInstance()
        {
            // The copy keeps the same owner and current value of this middle point.
            return new MiddlePointTrait(this.Owner, this.Value);
        }

        /// <summary>
        ///     Gets the trait type for this instance.
        /// </summary>
        public override ITraitType Type
        {
            get
            {
                // Every middle point trait returns the same shared type object.
                return MiddlePointType.Instance;
            }
        }
    }
    }
}
