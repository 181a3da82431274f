/*
 * Builds float or double triples from three consecutive indexed components of a point or vector,
 * starting at a caller-given offset.
 */
using System.Windows;
using OGS;
using OGS.Graphics;
using OGS.Devices;
using OGS.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.OGSLink
{
    internal static class VectorConversions
    {
        internal static Float3 ToFloat3(ref Point3d @in, int offset)
        {
            // Offset 0 reads indices 0, 1 and 2; the offset must leave offset + 2 within what the
            // indexer accepts, and each value is cast to float.
            return new Float3((float)@in[offset], (float)@in[offset + 1], (float)@in[offset + 2]);
        }

        internal static Double3 ToDouble3(ref Point3d @in, int offset)
        {
            // Same indexing as ToFloat3, with no narrowing cast on the components.
            return new Double3(@in[offset], @in[offset + 1], @in[offset + 2]);
        }

        internal static Float3 ToFloat3(ref Vector3d @in, int offset)
        {
            return new Float3((float)@in[offset], (float)@in[offset + 1], (float)@in[offset + 2]);
        }

        internal static Double3 ToDouble3(ref Vector3d @in, int offset)
        {
            return new Double3(@in[offset], @in[offset + 1], @in[offset + 2]);
        }
    }
}
