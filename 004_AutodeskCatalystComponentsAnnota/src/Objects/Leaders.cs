/*
 * Holds the ordered leaders of one callout and keeps the display graph and storage state in step
 * with them. Leaders are stored as handles in a list whose first entry is treated as the primary
 * leader. Adding or removing a leader also attaches or detaches its graphics under this node
 * through the leaders graphics factory. Changing the first entry fires a primary-leader-changed
 * event on the callout. Deleting or restoring the collection passes the same state change to each
 * leader, and Save and Load write and read the callout, the handle list and the graphics cache by
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Utility;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// This is a collection of Leader objects.
    /// </summary>
    public class Leaders : StorageObject, IDisplayNode, IEnumerable<Leader>
    {
        #region Data Members

        /// <summary>
        /// Order matters here: index 0 is the primary leader for PrimaryLeader, for AddLeader with
        /// isPrimaryLeader, and for RemoveLeader. The activation-context constructor leaves this
        /// null until Load fills it.
        /// </summary>
        private List<StorageObjectHandle<Leader>> mLeaders;
        /// <summary>
        /// Handle to the cached graphics for this node; null means there is no cache.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;
        /// <summary>
        /// The owning callout. It is passed to each new Leader and supplies Application and
        /// CalloutEvents for primary-leader events.
        /// </summary>
        private Callout mCallout;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaders Constructor
        /// </summary>
        public Leaders(Callout callout)
            : base(callout._StorageProvider)
        {
            mLeaders = new List<StorageObjectHandle<Leader>>();
            mCallout = callout;
        }

        /// <summary>
        /// Builds the object from a storage activation context and leaves every field unset until
        /// Load runs, which is why Count allows a null list.
        /// </summary>
        public Leaders(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the count of the number of Leader in this object
        /// </summary>
        public int Count
        {
            get
            {
                if (mLeaders == null)
                {
                    return 0;
                }
                return mLeaders.Count;
            }
        }

        public Leader PrimaryLeader
        {
            get
            {
                // Requires at least one leader, because First throws InvalidOperationException on
                // an empty list.
                return (Leader)mLeaders.First();
            }
        }

        #endregion

        #region IDisplayNode Implementation

        /// <summary>
        /// Gets or Sets the GraphicObject
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                if (mGraphicsCache == null)
                {
                    return null;
                }

                return mGraphicsCache.Target;
            }
            // Setting null drops the handle. A new handle is made only when the value differs from
            // the current target, so assigning the same object twice keeps the existing handle.
            set
            {
                if (value == null)
                {
                    if (mGraphicsCache != null)
                    {
                        mGraphicsCache = null;
                    }
                }
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                {
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                }
            }
        }

        /// <summary>
        /// Returns the GraphicsFactory
        /// </summary>
        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every Leaders instance returns this one shared factory, which serves the attach and
            // detach requests built below.
            get { return LeadersGraphicsFactory.Instance; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create new leader and add
        /// </summary>
        /// <param name="startPoint">start of leader</param>
        /// <param name="endPoint">end of leader</param>
        /// <param name="leaderType">type of leader</param>
        /// <param name="arrowHead">arrow head/symbol '0'</param>
        public void AddLeader(Point3d startPoint, Point3d endPoint, LeaderType leaderType, System.Guid arrowHead)
        {
            // Leaders made by this overload are always appended, and no primary-leader event
            // fires, even when the list was empty and the new leader lands at index 0.
            Leader leader = new Leader(mCallout, startPoint, endPoint, arrowHead);
            leader.LeaderType = leaderType;
            mLeaders.Add(leader);
            // The request pairs this node as parent with the leader as child, so the factory can
            // hook the leader's graphics under this node. parentPath.Object is this, so the
            // factory used is GraphicsFactory.
            TypedPathedObject<IDisplayNode, IDisplayNode> parentPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> childPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
            DisplayNodeGraphicsFactoryAttachRequest args = new DisplayNodeGraphicsFactoryAttachRequest(parentPath, childPath);
            parentPath.Object.GraphicsFactory.Attach(args);
        }

        public void AddLeader(Leader leader, bool isPrimaryLeader = false)
        {
            Leader oldPrimaryLeader;
            PrimaryLeaderChangedEventContext args;

            if (isPrimaryLeader)
            {
                // The previous first entry is captured before the insert. For example, with
                // leaders A,B, adding C as primary gives C,A,B, and the event reports A replaced
                // by C, or null replaced by C on an empty list.
                oldPrimaryLeader = (mLeaders.Count > 0) ? (Leader)mLeaders[0] : null;
                args = new PrimaryLeaderChangedEventContext(mCallout.Application, mCallout, oldPrimaryLeader, leader);

                mLeaders.Insert(0, leader);

                // The event fires after the insert, so handlers already see the new leader at
                // index 0.
                mCallout.CalloutEvents.FirePrimaryLeaderChanged(args);
            }
            else
            {
                mLeaders.Add(leader);
            }
            TypedPathedObject<IDisplayNode, IDisplayNode> parentPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> childPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
            DisplayNodeGraphicsFactoryAttachRequest attachRequest = new DisplayNodeGraphicsFactoryAttachRequest(parentPath, childPath);

            parentPath.Object.GraphicsFactory.Attach(attachRequest);
        }

        public void RemoveLeader(Leader ld)
        {
            TypedPathedObject<IDisplayNode, IDisplayNode> parentPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            TypedPathedObject<IDisplayNode, IDisplayNode> childPath = new TypedPathedObject<IDisplayNode, IDisplayNode>(ld);
            DisplayNodeGraphicsFactoryDetachRequest detachRequest = new DisplayNodeGraphicsFactoryDetachRequest(parentPath, childPath);

            // Graphics are detached before the list changes and before the leader is marked
            // deleted.
            parentPath.Object.GraphicsFactory.Detach(detachRequest);      

            // Only removing the first entry fires an event, and the next leader is promoted. With
            // A,B,C, removing A reports A replaced by B, and removing B fires nothing. Removing
            // the only leader reports A replaced by null.
            Leader oldPrimaryLeader = (mLeaders.Count > 0) ? (Leader)mLeaders[0] : null;
            mLeaders.Remove(ld);
            if (oldPrimaryLeader == ld)
            {
                Leader newPrimaryLeader = (mLeaders.Count > 0) ? (Leader)mLeaders[0] : null;
                PrimaryLeaderChangedEventContext args = new PrimaryLeaderChangedEventContext(mCallout.Application, mCallout,
                                                                                         oldPrimaryLeader, newPrimaryLeader);
                mCallout.CalloutEvents.FirePrimaryLeaderChanged(args);
            }
            ld._StorageChangeState(StorageObjectStates.Deleted);
        }

        public void UpdateEndPosition(Point3d position)
        {
            // Moves the end point of every leader to the same position, in list order.
            foreach (StorageObjectHandle<Leader> leaderHandle in mLeaders)
            {
                Leader leader = (Leader) leaderHandle;
                leader.EndPoint = position;
            }
        }
        #endregion

        #region StorageObject Overrides

        protected override void _StorageStateChangedToDeleted()
        {
            // The base change runs first, and then each leader is marked deleted along with the
            // collection.
            base._StorageStateChangedToDeleted();

            foreach (StorageObjectHandle<Leader> leaderHandle in mLeaders)
            {
                Leader leader = (Leader)leaderHandle;
                leader._StorageChangeState(StorageObjectStates.Deleted);
            }
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            // Restoring the collection returns each leader to the Default state.
            base._StorageStateChangedFromDeleted();

            foreach (StorageObjectHandle<Leader> leaderHandle in mLeaders)
            {
                Leader leader = (Leader)leaderHandle;
                leader._StorageChangeState(StorageObjectStates.Default);
            }
        }

        public override void Save(IStorageContext context)
        {
            // These names must match the ones Load reads. The cache is written as a handle, which
            // is the form the version 1 branch of Load reads.
            context.CurrentStream.SaveStorageObject("Callout", mCallout);
            context.CurrentStream.SaveListHandles("Leaders", mLeaders);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            // Version 0 streams hold the cache as a storage object, so its node handle is taken
            // from a DisplayNodeGraphicsCache, and any other object leaves no cache. Versions
            // other than 0 and 1 load no fields.
            ulong version = context.CurrentObject.StorageObjectVersion;

            switch (version)
            {
                case 0:
                {
                    context.CurrentStream.LoadStorageObject("Callout", out mCallout);
                    context.CurrentStream.LoadListHandles("Leaders", out mLeaders);

                    StorageObject solid = null;
                    context.CurrentStream.LoadStorageObject("GraphicsCache", out solid);
                    DisplayNodeGraphicsCache cachedSolid = solid as DisplayNodeGraphicsCache;
                    if (cachedSolid != null)
                    {
                        mGraphicsCache = cachedSolid.NodeHandle;
                    }
                    else
                    {
                        mGraphicsCache = null;
                    }
                    break;
                }

                case 1:
                {
                    context.CurrentStream.LoadStorageObject("Callout", out mCallout);
                    context.CurrentStream.LoadListHandles("Leaders", out mLeaders);
                    context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
                    break;
                }
            }

            foreach (StorageObjectHandle<Leader> leaderHandle in mLeaders)
            {
                Leader leader = (Leader) leaderHandle;
            }
        }

        #endregion

        #region IEnumerable<Leader> Members

        /// <summary>
        /// Yields leaders in list order, primary first, by wrapping the handle enumerator so
        /// callers get Leader values instead of handles.
        /// </summary>
        IEnumerator<Leader> IEnumerable<Leader>.GetEnumerator()
        {
            return new StorageObjectHandleEnumerator<Leader>(mLeaders.GetEnumerator());
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// The non-generic form uses the same wrapped enumerator, so both forms visit the leaders
        /// in the same order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new StorageObjectHandleEnumerator<Leader>(mLeaders.GetEnumerator());
        }
        #endregion
    }
}
