using System;

using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    /// <summary>
    /// Display factory for ComponentInstances; it builds one group holding the graphics of every
    /// instance.
    /// </summary>
    public class ComponentInstancesGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Gets the shared instance of the ComponentInstancesGraphicsFactory type.
        /// </summary>
        private static ComponentInstancesGraphicsFactory mInstance = null;
        /// <summary>
        /// Lazily created shared instance without locking.
        /// </summary>
        public static ComponentInstancesGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new ComponentInstancesGraphicsFactory();
                return mInstance;
            }
        }

        /// <summary>
        /// Constructs a new ComponentInstancesGraphicsFactory instance.
        /// </summary>
        public ComponentInstancesGraphicsFactory()
        {
        }


        protected override void OnAttach( DisplayNodeGraphicsFactoryAttachRequest request )
        {
            ProcessAttach( request );
        }

        /// <summary>
        /// Creates graphics for the specified component instances.
        /// </summary>
        /// <param name="request">The request describing the action to be performed.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            ComponentInstances instances = request.DisplayNode.Object as ComponentInstances;
            // Objects of another type get no result graphics.
            if (instances == null)
                return;

            // construct a group to organize the instance graphics
            Autodesk.Catalyst.Components.Display.Scene.Group group = new Autodesk.Catalyst.Components.Display.Scene.Group(instances._StorageProvider);
            group.UserData = instances;
            
            // construct child instance graphics and attach to the group
            foreach (ComponentInstance inst in instances)
                AttachChild(group, inst);

            request.Result = group;
        }

        /// <summary>
        /// Update is empty, so instances added later do not appear in this group through this
        /// factory.
        /// </summary>
        protected override void OnUpdate( DisplayNodeGraphicsFactoryUpdateRequest request )
        {
        }

        protected override void OnDelete( DisplayNodeGraphicsFactoryDeleteRequest request )
        {
        }

        protected override void OnDetach( DisplayNodeGraphicsFactoryDetachRequest request )
        {
            ProcessDetach( request );
        }

        protected override void OnDirty( DisplayNodeGraphicsFactoryDirtyRequest request )
        {
            ProcessDirty( request );
        }
    }
}
