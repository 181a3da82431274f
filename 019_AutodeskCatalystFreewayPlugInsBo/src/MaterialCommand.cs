/*
 * Decides when a material entry appears in the context menu and builds the interactor that runs
 * the command. The menu query records the cursor position in client coordinates. It then offers
 * the command only when the first clicked object is a body, component instance, document, face of
 * a surface body, or mesh of a mesh body.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.Components.FreewayInterfaces;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;
using Autodesk.Catalyst.Freeway.UI.Controls.ContextMenu.Manager;
using Drawing = System.Drawing;
using WF = System.Windows.Forms;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Material command, which opens a new tab in properties area for it.
    /// </summary>
    internal class MaterialCommand : FreewayCommand
    {
        /// <summary>
        /// Last point where context menu was invoked
        /// </summary>
        public static Drawing.Point CtxMenuLastPosition { get; set; }

        public MaterialCommand(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            SpawnsOtherCommands = false;
        }

        #region FreewayCommand
        public override string UniqueIdentifier
        {
            get { return Components.FreewayInterfaces.Names.Commands.MaterialCommand; }
        }

        
        protected override void SetCommandType()
        {
            mCommandType = CommandType.MaterialTab;
        }

        /// <summary>
        /// The `as` cast passes null when the active document is not a FreewayDocument.
        /// </summary>
        protected override FreewayCmdInteractor CreateCommandInteractor()
        {
            return new MaterialCommandInteractor(
                Application,
                Application.ActiveDocument as FreewayDocument,
                this);
       }

        /// <summary>
        /// Reuses the interactor's static criteria, so context invocation and the interactor apply
        /// the same selection rules.
        /// </summary>
        protected override List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            return MaterialCommandInteractor.GetSelectionCriteriaForContextInvocation();
        }

        /// <summary>
        /// Handle CtxMenu query to check if it needs to add this command to it.
        /// </summary>
        /// <param name="queryCtx">CtxMenu query context event args.</param>
        protected override void OnCtxMenuQuery(CtxMenuCmdQuery queryCtx)
        {
            // A disabled command adds no interest and leaves the stored position unchanged.
            if (!base.Enabled)
                return;

            var targetObjSet = queryCtx.TargetObjectsSet;
            if (targetObjSet.Count < 1)
                return;

            // This runs before the object-type checks, so the position updates even when the
            // command ends up not being offered.
            CtxMenuLastPosition = Application.ActiveDocument.MDIChild.PointToClientWindow(WF.Cursor.Position);

            // Only the first target is examined; any further selected objects are ignored.
            var po = targetObjSet[0];
            if (po == null)
                return;
            if (po.Object is Body 
                || po.Object is ComponentInstance
                || po.Object is Document)
            {
                queryCtx.AddInterest(new CtxMenuCmdInfo(this.UniqueIdentifier));
            }
            else if (po.Object is Face || po.Object is Mesh)
            {
                // A face is offered only if its body is a surface body.
                Face f = po.Object as Face;
                // A face on any other kind of body adds nothing: it falls to the mesh branch,
                // which fails because the object is a Face.
                if (f != null && f.Payload.Body is FreewayBody)
                {
                    FreewayBody body = f.Payload.Body as FreewayBody;

                    // Any other body type, for example a solid, is not offered.
                    if (body.BodyType == FreewayBodyType.SurfaceBody)
                    {
                        queryCtx.AddInterest(new CtxMenuCmdInfo(this.UniqueIdentifier));
                    }
                }
                else if (po.Object is Mesh && ((Mesh)po.Object).Payload.Body is FreewayMeshBody)
                {
                    queryCtx.AddInterest(new CtxMenuCmdInfo(this.UniqueIdentifier));
                }
            }
        }
        #endregion
    }
}
