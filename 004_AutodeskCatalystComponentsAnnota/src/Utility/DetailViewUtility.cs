/*
 * Finds the auxiliary view that an annotation trait belongs to by checking the trait's owner in
 * order. The owner may itself be the view, or the view may be a leader's callout, an image block's
 * shape annotation, or a shape's annotation. The first match wins, and null means the trait has no
 * such view.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Utility
{
  class DetailViewUtility
  {
    public static Boolean IsDetailViewTrait(Interfaces.Traits.ITrait trait)
    {
      return GetDetailView(trait) != null;
    }

    /// <summary>
    /// The trait itself must not be null. If its Owner is null, every type test fails and the
    /// method returns null.
    /// </summary>
    public static IAuxiliaryView GetDetailView(Interfaces.Traits.ITrait trait)
    {
      if (trait.Owner is Objects.IAuxiliaryView)
        return trait.Owner as IAuxiliaryView;

      if (trait.Owner is Objects.Leader && (trait.Owner as Leader).Callout is Objects.IAuxiliaryView)
        return (trait.Owner as Leader).Callout as IAuxiliaryView;

      // The image block's Shape is checked for null before its Annotation is read.
      if (trait.Owner is Objects.ImageBlock &&
            (trait.Owner as ImageBlock).Shape != null &&
            (trait.Owner as ImageBlock).Shape.Annotation is Objects.IAuxiliaryView)
        return ((trait.Owner as ImageBlock).Shape.Annotation as IAuxiliaryView);

      if (trait.Owner is Objects.Shape && (trait.Owner as Shape).Annotation is Objects.IAuxiliaryView)
        return (trait.Owner as Shape).Annotation as IAuxiliaryView;

      return null;
    }
  }
}
