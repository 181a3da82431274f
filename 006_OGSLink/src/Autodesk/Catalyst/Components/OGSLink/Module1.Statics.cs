/*
 * Holds the module's shared static state: a Log(2) value with a flag that marks when it is set,
 * pointers to interface id strings, integer ids of native classes, shader agent id strings and a
 * block of integer fields. The interface id pointers are what the render node QueryInterface
 * overloads compare incoming ids against.
 */
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    internal partial class Module1
    {
        /// <summary>
        /// Bit 0 is set once logOfTwo holds Log(2).
        /// </summary>
        internal static uint logOfTwoInitFlags;
        /// <summary>
        /// Until bit 0 of the flag is set, this holds 0, the default for a static double.
        /// </summary>
        internal static double logOfTwo;

        // Interface ids, compared by address.
        internal static unsafe UString* xShape3dNodeInterfaceId;
        /// <summary>
        /// A node type's QueryInterface returns the node itself only when it is passed this exact
        /// pointer; any other id goes on to a base lookup.
        /// </summary>
        internal static unsafe UString* xShapeNodeInterfaceId;
        internal static unsafe UString* xPolyLine3dNodeInterfaceId;
        internal static unsafe UString* xPolyLineNodeInterfaceId;
        internal static unsafe UString* xPoints3dNodeInterfaceId;
        internal static unsafe UString* xPointsNodeInterfaceId;
        internal static unsafe UString* lhm;

        // Class ids of the native classes.
        internal static int systemRefClassId;
        internal static int proxyRenderItemClassId;
        internal static int flatShadedStageConfigClassId;
        internal static int posterizedIllustrationStageConfigClassId;
        internal static int silhouetteStageConfigClassId;
        internal static int viewportStageClassId;
        internal static int vizStandardHighlightStageConfigClassId;

        // Shader agent ids.
        internal static UString edgeCompositeShaderAgentId;
        /// <summary>
        /// These ids are held as UString values, not as pointers like the interface ids.
        /// </summary>
        internal static UString flatShadedShaderAgentId;
        internal static UString floorReflectionShaderAgentId;
        internal static UString floorShadowsShaderAgentId;
        internal static UString grayscaleShaderAgentId;
        internal static UString highlightingShaderAgentId;
        internal static UString highlightingOldShaderAgentId;

        // Set once by the module's static initializers, and read nowhere else.
        internal static int fcd, fcf, fcn, fcp, gex, gez, iwb, iwd, iwm, iwo, ixi, ixk, iyd, iyf;
        internal static int iyx, iyz, izr, izt, jab, jad, jau, jaw, lob, lod, lpm, lpo, lqd, lqf;
        internal static int lqz, lrb, ltb, ltd, lvx, lvz, lws, lwu, lxm, lxo, lyk, lym, lyv, lyx;
        internal static int maj, mal, mba, mbc, mgv, mgx, mjr, mjt, mlt, mlv, mnz, mob;
    }
}
