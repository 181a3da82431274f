/*
 * Builds and maintains the scene graphics for a CanvasColumn display node. Create wraps the
 * column's text block in a new group, hides the group when the owning table annotation reports the
 * column invisible, and adds view placement to the text block's cached group. Update does one of
 * two things: it forwards a text-style change to the text block's own factory, or it reapplies
 * visibility. Attach, detach and dirty requests go to the base class; delete does nothing.
 */
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
  public class CanvasColumnGraphicsFactory : BaseGraphicsFactory
  {
    protected CanvasColumnGraphicsFactory()
    {
    }

    private static CanvasColumnGraphicsFactory mInstance = null;
    /// <summary>
    /// Created on first access; every later access returns that same object, and the protected
    /// constructor leaves this property as the way to get one outside subclasses.
    /// </summary>
    public static CanvasColumnGraphicsFactory Instance
    {
      get
      {
        if (mInstance == null)
        {
          mInstance = new CanvasColumnGraphicsFactory();
        }

        return mInstance;
      }
    }

    protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
    {
      this.ProcessAttach(request);
    }

    protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
    {
      // For any object that is not a CanvasColumn, request.Result stays unset and no graphics are
      // made.
      Objects.CanvasColumn tableCell = request.DisplayNode.Object as Objects.CanvasColumn;
      if (tableCell == null)
      {
        return;
      }

      // The group uses the column's own storage provider rather than the global one that the
      // detail-view factories use.
      Group tableCellGroup = new Group(tableCell._StorageProvider);

      this.AttachChild(tableCellGroup, tableCell.TextBlock);

      // Visibility is only switched off here; a visible column keeps the group's default.
      if (!tableCell.TableAnnotation.IsVisible(tableCell))
      {
        tableCellGroup.Attributes.SetVisibility(false, 181);
      }

      // The cache is read after AttachChild. If it is not a Group, no view placement attribute is
      // added.
      var nodeAsGroup = tableCell.TextBlock.GraphicsCache as Group;
      if (nodeAsGroup != null)
      {
        nodeAsGroup.Attributes.Add(new ViewPlacementAttribute());
      }

      tableCellGroup.UserData = tableCell;
      request.Result = tableCellGroup;
    }

    protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
    {
      NodePath path;
      Group tableCellGroup = this.GetNodeAndPathFromRequest(request, out path) as Group;
      Objects.CanvasColumn tableCell = request.DisplayNode.Object as Objects.CanvasColumn;
      if (tableCellGroup == null || tableCell == null)
      {
        return;
      }

      // Flags are compared for exact equality, so any value other than these two cases changes
      // nothing.
      switch (request.Flags)
      {
        case UpdateFlags.TextStyle:
          {
            // The text block is wrapped in a pathed object so its own graphics factory can handle
            // a new text-style request.
            TypedPathedObject<IDisplayNode, IDisplayNode> text = new TypedPathedObject<IDisplayNode, IDisplayNode>(tableCell.TextBlock);
            DisplayNodeGraphicsFactoryUpdateRequest textUpdate = new DisplayNodeGraphicsFactoryUpdateRequest(text, UpdateFlags.TextStyle);
            text.Object.GraphicsFactory.Update(textUpdate);
          }
          break;       
        case UpdateFlags.Visibility:
          {
            tableCellGroup.Attributes.SetVisibility(tableCell.TableAnnotation.IsVisible(tableCell), 181);
          }
          break;
      }
    }

    protected override void OnDelete(Interfaces.Display.DisplayNodeGraphicsFactoryDeleteRequest request)
    {
    }

    protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
    {
      this.ProcessDetach(request);
    }

    protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
    {
      this.ProcessDirty(request);
    }
  }
}
