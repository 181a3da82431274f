/*
 * Supplies display graphics for arrowheads on callout leaders through one shared factory instance,
 * created the first time Instance is read. Create and update requests copy the leader's points,
 * the occlusion group and the line color onto the factory's own properties, with halo settings
 * added on update. Only then is the request handed to the base implementation. Every request
 * writes to the same instance, so these properties must be set before the base call. Attach,
 * detach and dirty requests go to the base Process methods, and delete goes straight to the base.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Components.Annotations.Graphics
{
    public class ArrowheadGraphicsFactory : BaseArrowHeadGraphicsFactory
    {
        /// <summary>
        /// Holds the single shared instance and stays null until Instance is first read.
        /// </summary>
        private static ArrowheadGraphicsFactory mInstance;

        /// <summary>
        /// Because the constructor is protected, only Instance and subclasses can construct the
        /// factory.
        /// </summary>
        protected ArrowheadGraphicsFactory() { }

        public static ArrowheadGraphicsFactory Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = new ArrowheadGraphicsFactory();
                }

                return mInstance;
            }
        }

        protected override void OnCreate(DisplayNodeGraphicsFactoryCreateRequest request)
        {
            var displayNode = request.DisplayNode;
            // A node whose object is not an Arrowhead is ignored, and nothing reaches the base.
            var arrowhead = displayNode.Object as Arrowhead;
            if (arrowhead == null)
            {
                return;
            }

            this.StartPoint = arrowhead.Leader.StartPoint;
            this.EndPoint = arrowhead.Leader.EndPoint;
            // For an elbow leader, the arrow segment ends at the middle point rather than the far
            // end.
            if (arrowhead.Leader.LeaderType == LeaderType.Elbow)
            {
                EndPoint = arrowhead.Leader.MiddlePoint;
            }

            var callout = arrowhead.Leader.Callout;
            // Without a callout, the points are still set, but occlusion and color keep whatever
            // an earlier request left.
            if (callout != null)
            {
                this.OcclusionID = callout.OcclusionGroupID;
                this.Color = callout.LineColor;
            }

            base.OnCreate(request);
        }

        protected override void OnAttach(DisplayNodeGraphicsFactoryAttachRequest request)
        {
            this.ProcessAttach(request);
        }

        protected override void OnUpdate(DisplayNodeGraphicsFactoryUpdateRequest request)
        {
            var displayNode = request.DisplayNode;
            var arrowhead = displayNode.Object as Arrowhead;
            if (arrowhead == null)
            {
                return;
            }

            var callout = arrowhead.Leader.Callout;
            // Unlike create, update stops here when there is no callout, so the base update never
            // runs.
            if (callout == null)
            {
                return;
            }

            this.StartPoint = arrowhead.Leader.StartPoint;
            this.EndPoint = arrowhead.Leader.EndPoint;
            if (arrowhead.Leader.LeaderType == LeaderType.Elbow)
            {
                EndPoint = arrowhead.Leader.MiddlePoint;
            }

            this.OcclusionID = callout.OcclusionGroupID;
            this.Color = callout.LineColor;

            var modelSheet = callout.Document.ActiveModelSheet as Model.Objects.ModelSheet3D;
            if (modelSheet != null)
            {
                var solidBackground = (modelSheet.Background.ActiveValue as Display.Common.SolidBackground);
                // A halo needs both the callout flag and a solid background to take its color
                // from. If the active sheet is not a ModelSheet3D, Halo keeps its earlier value.
                this.Halo = callout.Halo && (solidBackground != null);
                if (this.Halo)
                {
                    this.HaloColor = solidBackground.Color;
                    // The gap is added on both sides of the line, so a weight of 1.0 with a
                    // HaloGap of 0.5 gives 1.0 + 0.5 * 2 = 2.0.
                    this.HaloGap = callout.LineWeight + (callout.HaloGap * 2.0f);
                    this.HaloOcclusionGroupID = callout.HaloOcclusionGroupID;
                }
            }

            base.OnUpdate(request);
        }

        protected override void OnDelete(DisplayNodeGraphicsFactoryDeleteRequest request)
        {
            base.OnDelete(request);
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
