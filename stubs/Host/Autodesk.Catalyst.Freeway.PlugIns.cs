// Stand-in for the platform's materials highlight adorner: an object drawn highlighted in a style, within a
// highlight group of a scene; not the real API. It keeps what it was given.
using System;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Freeway.PlugIns
{
    public partial class MaterialsHighlightAdorner : HighlightAdorner
    {
        public static readonly Guid _kHighlightGroupId = new Guid("0B6D8A54-3C1E-4F7A-9E55-2A41C8D0F6B3");

        public MaterialsHighlightAdorner(PathedObject adornedObject, HighlightAdornerStyles style, Guid groupId, uint sceneInstanceId)
            : base(adornedObject, style)
        {
            GroupId = groupId;
            SceneInstanceId = sceneInstanceId;
        }

        public Guid GroupId { get; private set; }
        public uint SceneInstanceId { get; private set; }
    }
}
