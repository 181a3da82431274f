// Stand-in for the platform's trait system (typed values that objects expose); not the real API. A trait
// keeps its owner and value; a copy is made by the trait's own class.
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    public partial interface ITraitType
    {
    }

    public partial interface ITrait
    {
        ITraitType Type { get; }
        object Owner { get; }

        object Value { get; set; }
    }

    /// <summary>A trait holding a value of its type.</summary>
    public partial class Trait<T> : ITrait
    {
        public Trait() { }
        protected Trait(IRegisteredTypeActivationContext context) { }

        protected Trait(ITraitOwner owner, T value)
        {
            Owner = owner;
            Value = value;
        }

        public T Value { get; set; }
        public virtual ITraitType Type { get; set; }
        public ITraitOwner Owner { get; set; }

        object ITrait.Owner { get { return Owner; } }
        object ITrait.Value { get { return Value; } set { Value = (T)value; } }

        /// <summary>A copy of the trait, of the trait's own class.</summary>
        public Trait<T> Copy() { return newInstance(); }

        protected virtual Trait<T> newInstance() { return (Trait<T>)MemberwiseClone(); }
    }

    public partial class TraitLayerStack
    {
        public TraitLayerStack(GlobalStorageProvider provider) { }
    }

    /// <summary>An object that exposes traits.</summary>
    public partial interface ITraitOwner
    {
        IEnumerable<ITrait> Traits { get; }
    }

    public abstract partial class TraitType : ITraitType
    {
        protected TraitType(string uniqueIdentifier, string name)
        {
            UniqueIdentifier = uniqueIdentifier;
            Name = name;
        }

        public string UniqueIdentifier { get; private set; }
        public string Name { get; private set; }
        public bool Styleable { get; set; }
    }

    public abstract partial class BoolTrait : Trait<bool>
    {
        protected BoolTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected BoolTrait(ITraitOwner owner, bool value) : base(owner, value) { }
    }

    public abstract partial class BoolTraitType : TraitType
    {
        protected BoolTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class DoubleTrait : Trait<double>
    {
        protected DoubleTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected DoubleTrait(ITraitOwner owner, double value) : base(owner, value) { }
    }

    public abstract partial class DoubleTraitType : TraitType
    {
        protected DoubleTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class UShortTrait : Trait<ushort>
    {
        protected UShortTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected UShortTrait(ITraitOwner owner, ushort value) : base(owner, value) { }
    }

    public abstract partial class UShortTraitType : TraitType
    {
        protected UShortTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class Point3dTrait : Trait<Point3d>
    {
        protected Point3dTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected Point3dTrait(ITraitOwner owner, Point3d value) : base(owner, value) { }
    }

    public abstract partial class Point3dTraitType : TraitType
    {
        protected Point3dTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }

        /// <summary>A copy of the final trait holding the point the given fraction of the way from the initial one.</summary>
        public virtual ITrait Interpolate(ITrait initialValue, ITrait finalValue, double parameter)
        {
            Point3d start = ((Point3dTrait)initialValue).Value;
            Trait<Point3d> result = ((Point3dTrait)finalValue).Copy();
            result.Value = start + (result.Value - start) * parameter;
            return result;
        }
    }

    public abstract partial class Vector3dTrait : Trait<Vector3d>
    {
        protected Vector3dTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected Vector3dTrait(ITraitOwner owner, Vector3d value) : base(owner, value) { }
    }

    public abstract partial class Vector3dTraitType : TraitType
    {
        protected Vector3dTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class Matrix3dTrait : Trait<Matrix3d>
    {
        protected Matrix3dTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected Matrix3dTrait(ITraitOwner owner, Matrix3d value) : base(owner, value) { }
    }

    public abstract partial class Matrix3dTraitType : TraitType
    {
        protected Matrix3dTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class FloatTrait : Trait<float>
    {
        protected FloatTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected FloatTrait(ITraitOwner owner, float value) : base(owner, value) { }
    }

    public abstract partial class FloatTraitType : TraitType
    {
        protected FloatTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class GuidTrait : Trait<Guid>
    {
        protected GuidTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected GuidTrait(ITraitOwner owner, Guid value) : base(owner, value) { }
    }

    public abstract partial class GuidTraitType : TraitType
    {
        protected GuidTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class ColorTrait : Trait<Color>
    {
        protected ColorTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected ColorTrait(ITraitOwner owner, Color value) : base(owner, value) { }
    }

    public abstract partial class ColorTraitType : TraitType
    {
        protected ColorTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    public abstract partial class FillColorTrait : ColorTrait
    {
        protected FillColorTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected FillColorTrait(ITraitOwner owner, Color value) : base(owner, value) { }
    }

    public abstract partial class LineColorTrait : ColorTrait
    {
        protected LineColorTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected LineColorTrait(ITraitOwner owner, Color value) : base(owner, value) { }
    }

    /// <summary>A trait holding text written as RTF.</summary>
    public abstract partial class RTFStringTrait : Trait<string>
    {
        protected RTFStringTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected RTFStringTrait(ITraitOwner owner, string value) : base(owner, value) { }
    }

    public abstract partial class RTFStringTraitType : TraitType
    {
        protected RTFStringTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    /// <summary>A trait holding the extent of a box.</summary>
    public abstract partial class BoundingBoxTrait : Trait<Size>
    {
        protected BoundingBoxTrait(IRegisteredTypeActivationContext context) : base(context) { }
        protected BoundingBoxTrait(ITraitOwner owner, Size value) : base(owner, value) { }
    }

    public abstract partial class BoundingBoxTraitType : TraitType
    {
        protected BoundingBoxTraitType(string uniqueIdentifier, string name) : base(uniqueIdentifier, name) { }
    }

    /// <summary>Traits kept together, as a snapshot keeps the state of objects.</summary>
    public partial class TraitLayer : IEnumerable<ITrait>
    {
        private readonly List<ITrait> mTraits = new List<ITrait>();

        public void Add(ITrait trait) { mTraits.Add(trait); }

        /// <summary>The trait of the layer with the type and owner of the given one.</summary>
        public bool TryGetValue(ITrait key, out ITrait value)
        {
            value = mTraits.Find(t => t.Type == key.Type && t.Owner == key.Owner);
            return value != null;
        }

        public IEnumerator<ITrait> GetEnumerator() { return mTraits.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
