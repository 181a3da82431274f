/*
 * Supplies the display graphics of command interactors. On create, an interactor that implements
 * IDisplaysTemporaryGraphics draws into a new group, which is kept as its GraphicsCache and handed
 * back as the request's result. On update, that same cached group is emptied and drawn again, so
 * the node keeps one group. Attach, detach and dirty requests go to the base class's processing,
 * and delete does nothing. One shared instance is made on first use of Instance.
 */
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Modifiers.Graphics;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.CommandFramework.TemporaryGraphics
{
    /// <summary>
    /// Builds the temporary graphics of an interactor that draws them, under a group of its own;
    /// an update builds them again in the same group.
    /// </summary>
    public class FreewayInteractorTemporaryGraphicsFactory : BaseGraphicsFactory
    {
        static FreewayInteractorTemporaryGraphicsFactory mInstance;

        public static FreewayInteractorTemporaryGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new FreewayInteractorTemporaryGraphicsFactory();
                }

                return mInstance;
            }
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            base.ProcessAttach(request);
        }

        /// <summary>
        /// Only an interactor that draws temporary graphics gets a group.
        /// </summary>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            FreewayCmdInteractor interactor = request.DisplayNode.Object as FreewayCmdInteractor;
            // A node whose object is not a FreewayCmdInteractor gives null here and fails this
            // test, so no group and no result are produced.
            if (!(interactor is IDisplaysTemporaryGraphics))
                return;

            Group group = new Group(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance);
            FreewayStatus status = new FreewayStatus();
            (interactor as IDisplaysTemporaryGraphics).CreateGraphicalRepresentation(group, ref status);
            // The group is cached on the interactor so that OnUpdate can find it and redraw into
            // it.
            interactor.GraphicsCache = group;
            request.Result = group;
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            FreewayCmdInteractor interactor = request.DisplayNode.Object as FreewayCmdInteractor;
            // The cache is null when OnCreate made no group for this interactor, and then the
            // update is skipped.
            Group group = interactor != null ? interactor.GraphicsCache as Group : null;
            if (group == null || !(interactor is IDisplaysTemporaryGraphics))
                return;

            // Emptying the group first keeps the redraw from adding to the nodes drawn before.
            group.ClearNodes();
            FreewayStatus status = new FreewayStatus();
            (interactor as IDisplaysTemporaryGraphics).CreateGraphicalRepresentation(group, ref status);
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            base.ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            base.ProcessDirty(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
        }
    }
}
