// Stand-in for the platform's model-path utility as part 019 calls it; not the real API. A path is taken as
// already leading through the model.
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.PlugInImplementation
{
    public partial class PathedObjectUtility
    {
        public PathedObjectUtility(Application application) { }

        public PathedObject EnsurePathForModel(PathedObject path) { return path; }
    }
}
