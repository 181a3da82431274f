// Stand-in for the platform's shape service (the outline profiles of the label shapes, by shape id);
// not the real API. It hands out the profile added for a shape id.
using System.Collections.Generic;
using System.Drawing;
using System;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Shapes
{
    public partial class ShapeService : Service
    {
        public static readonly Type gShapeServiceType = typeof(ShapeService);

        private readonly Dictionary<Guid, Profile> mShapes = new Dictionary<Guid, Profile>();

        public void AddShape(Guid shapeGuid, Profile profile) { mShapes[shapeGuid] = profile; }

        public Profile CreateShape(Size circumscribeBoundingBox, out Size newCircumscribeBoundingBox, Guid shapeGuid, bool fit, IStorageProvider provider)
        {
            newCircumscribeBoundingBox = circumscribeBoundingBox;
            Profile profile;
            mShapes.TryGetValue(shapeGuid, out profile);
            return profile;
        }
    }
}
