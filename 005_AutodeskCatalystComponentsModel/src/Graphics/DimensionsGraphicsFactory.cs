/*
 * Builds and maintains the scene-graph group for a Dimensions collection. OnCreate makes one group
 * tagged with the collection, disables picking, selection and snapping on it, and attaches a child
 * for each dimension. Later, OnUpdate reacts only to a pure visibility change by copying the
 * collection's Visibility onto the group's attributes. Attach, detach and dirty requests are
 * handed to the base factory's Process helpers, and delete requests are ignored.
 */
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Graphics
{
    /// <summary>
    /// Provides a DisplayNodeGraphicsFactory for generating
    /// display graphics for Dimensions instances.
    /// </summary>
    public class DimensionsGraphicsFactory : DisplayNodeGraphicsFactory
    {
        /// <summary>
        /// Gets the shared instance of the DimensionsGraphicsFactory type.
        /// </summary>
        private static DimensionsGraphicsFactory mInstance = null;
        /// <summary>
        /// One factory is created on first access and then reused for every later call. The public
        /// constructor still allows separate instances to be made.
        /// </summary>
        public static DimensionsGraphicsFactory Instance
        {
            get
            {
                if ( mInstance == null )
                    mInstance = new DimensionsGraphicsFactory();
                return mInstance;
            }
        }

        /// <summary>
        /// Constructs a new DimensionsGraphicsFactory instance.
        /// </summary>
        public DimensionsGraphicsFactory()
        {
        }


        /// <summary>
        /// Attach handling is entirely the base factory's ProcessAttach; this factory adds nothing
        /// of its own.
        /// </summary>
        protected override void OnAttach( DisplayNodeGraphicsFactoryAttachRequest request )
        {
            ProcessAttach( request );
        }

        /// <summary>
        /// Creates graphics for the specified dimensions.
        /// </summary>
        /// <param name="request">The request describing the action to be performed.</param>
        protected override void OnCreate( DisplayNodeGraphicsFactoryCreateRequest request )
        {
            // A node whose object is not a Dimensions returns early and leaves Result unset.
            Dimensions dimensions = request.DisplayNode.Object as Dimensions;
            if ( dimensions == null )
                return;

            // construct a group to organize the dimension graphics
           
            Autodesk.Catalyst.Components.Display.Scene.Group group = new Autodesk.Catalyst.Components.Display.Scene.Group(dimensions._StorageProvider);
            // UserData links the scene node back to the model object, so code holding the group
            // can recover the Dimensions it shows.
            group.UserData = dimensions;
            
            // Disable picking
            var disabledAttribute = new DisabledAttribute( Attribute.AttributeTypes.DisableNodePicking );
            // These three DisabledAttribute values are set once on the group rather than on each
            // dimension's graphics.
            group.Attributes.Add( disabledAttribute );

            // Disable selection
            disabledAttribute = new DisabledAttribute( Attribute.AttributeTypes.DisableNodeSelection );
            group.Attributes.Add( disabledAttribute );

            // Disable snapping
            disabledAttribute = new DisabledAttribute( Attribute.AttributeTypes.DisableNodeSnapping );
            group.Attributes.Add( disabledAttribute );

            // construct child dimension graphics and attach to the group
            foreach ( Dimension dim in dimensions )
                AttachChild( group, dim );

            // The group becomes the request's result only after every child has been attached.
            request.Result = group;
        }

        protected override void OnUpdate( DisplayNodeGraphicsFactoryUpdateRequest request )
        {
            NodePath outPath = null;
            Autodesk.Catalyst.Components.Display.Scene.Group group = GetNodeAndPathFromRequest(request, out outPath) as Autodesk.Catalyst.Components.Display.Scene.Group;
            Dimensions dimensions = request.DisplayNode.Object as Dimensions;
            // Either lookup can fail: the stored node may not be a Group, or the node's object may
            // not be a Dimensions. In both cases the update is skipped.
            if ( group == null || dimensions == null )
                return;

            var flags = request.Flags;
            // Flags are compared with ==, so only a request whose flags equal Visibility exactly
            // is handled. Any other flag value falls through and changes nothing.
            if (flags == UpdateFlags.Visibility)
            {
                group.Attributes.SetVisibility(dimensions.Visibility);
                return;
            }
        }

        /// <summary>
        /// Delete requests need no work from this factory.
        /// </summary>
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
