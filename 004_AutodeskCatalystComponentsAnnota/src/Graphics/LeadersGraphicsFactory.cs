/*
 * Creates the scene node for a collection of leaders: a group that holds the collection as user
 * data, with each Leader attached as a child. Attach, detach and dirty requests go to the base
 * helpers, while update and delete requests do nothing. The callout factory in this document sends
 * its updates directly to each leader's own factory rather than through this one. One shared
 * instance is created lazily through Instance.
 */
using System;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Presentation;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class LeadersGraphicsFactory : BaseGraphicsFactory
    {
        /// <summary>
        /// Shared instance, built on first read of Instance and reused afterwards.
        /// </summary>
        private static LeadersGraphicsFactory mInstance;

        #region Constructors
        protected LeadersGraphicsFactory() { }
        #endregion

        public static LeadersGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null) { mInstance = new LeadersGraphicsFactory(); }
                return mInstance;
            }
        }
      
        /// <summary>
        /// Represents a create request.
        /// </summary>
        /// <param name="request">A create request.</param>
        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            var leaders = request.DisplayNode.Object as Leaders;
            if (leaders == null)
            {
                return;
            }

            Group leadersGroup = new Group(leaders._StorageProvider);
            leadersGroup.UserData = leaders;

            // The foreach casts each element to Leader, so an element of another type throws
            // InvalidCastException. An empty collection yields an empty group.
            foreach (Leader leaderItem in leaders)
            {
                AttachChild(leadersGroup, leaderItem);
            }

            request.Result = leadersGroup;
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            ProcessAttach(request);
        }

        /// <summary>
        /// Updates stop here; nothing is forwarded to the child leaders.
        /// </summary>
        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            
        }

        protected override void OnDetach(DisplayNodeGraphicsFactoryDetachRequest request)
        {
            ProcessDetach(request);
        }

        protected override void OnDirty(DisplayNodeGraphicsFactoryDirtyRequest request)
        {
            ProcessDirty(request);
        }
    }
}
