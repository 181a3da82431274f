// Stand-in for the platform's occurrence paths: two occurrence paths are equal when they lead through
// the same component instances (the occurrence), whatever entity they end at.
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    public partial class FreewayOccurrencePath
    {
        public override bool Equals(object obj)
        {
            FreewayOccurrencePath other = obj as FreewayOccurrencePath;
            if (other == null)
                return base.Equals(obj);
            return AllInstances().SequenceEqual(other.AllInstances());
        }

        public override int GetHashCode() { return AllInstances().Count; }
    }
}
