/*
 * Produces the scene-graph node for a Viewport. OnCreate makes an empty group on the viewport's
 * storage provider, tags it with the viewport, and returns it as the request result without adding
 * any child graphics. Attach, detach and dirty requests go to the base factory's Process helpers,
 * while update and delete requests do nothing.
 */
using System;

using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
        public class ViewportGraphicsFactory : BaseGraphicsFactory
        {
            /// <summary>
            /// Gets the shared instance of the ViewportGraphicsFactory type.
            /// </summary>
            private static ViewportGraphicsFactory mInstance = null;
            /// <summary>
            /// Created on first access and reused by every later caller of Instance.
            /// </summary>
            public static ViewportGraphicsFactory Instance
            {
                get
                {
                    if (mInstance == null)
                        mInstance = new ViewportGraphicsFactory();
                    return mInstance;
                }
            }

            /// <summary>
            /// Constructs a new ViewportGraphicsFactory instance.
            /// </summary>
            public ViewportGraphicsFactory()
            {
            }


            protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
            {
                ProcessAttach(request);
            }

            /// <summary>
            /// Creates graphics for the specified viewport.
            /// </summary>
            /// <param name="request">The request describing the action to be performed.</param>
            protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
            {
                Viewport viewport = request.DisplayNode.Object as Viewport;
                // A node whose object is not a Viewport returns early and leaves Result unset.
                if (viewport == null)
                    return;

            // construct a group to organize the viewport's graphics

            Autodesk.Catalyst.Components.Display.Scene.Group group = new Autodesk.Catalyst.Components.Display.Scene.Group(viewport._StorageProvider);
                // Tagging the group with the viewport lets holders of the scene node find the
                // model object it stands for.
                group.UserData = viewport;

            request.Result = group;
            }

            /// <summary>
            /// Changes to the viewport are not pushed into the group here, so the group keeps
            /// whatever state OnCreate gave it.
            /// </summary>
            protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
            {
            }

            /// <summary>
            /// Delete requests need no work from this factory.
            /// </summary>
            protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
            {
            }

            protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
            {
                ProcessDetach(request);
            }

            /// <summary>
            /// Dirty handling is delegated entirely to the base ProcessDirty, as in the other
            /// factories.
            /// </summary>
            protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
            {
                ProcessDirty(request);
            }
        }
   
}
