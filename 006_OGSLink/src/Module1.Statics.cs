/*
 * Holds the shared static state of the Module1 partial class that the agent, stage and viewport
 * methods read and write. This state includes interface and type id pointers matched by address,
 * native class ids, shader agent ids, a prepared-agent counter and many int slots. Initialize
 * methods fill those int slots from GetModuleIdentifier or GetModuleRegistry. Lookups such as
 * ViewportNode_GetInterface and Agent_GetRenderContext compare a requested id pointer against
 * these fields, so only the exact registered pointer instance matches.
 */
using Autodesk.Catalyst.Components.OGSLink;
using OGS.Objects;

internal unsafe partial class Module1
{
    // Interface and type ids, compared by address.
    internal static UString* aggregateWorldInterfaceId;
    internal static UString* catalystBucketKeyInterfaceId;
    internal static UString* lodConsolidatedWorldInterfaceId;
    internal static UString* stageRendererInterfaceId;
    internal static UString* dew;
    internal static UString* dey;
    internal static UString* hlrAgentInterfaceId;
    internal static UString* hyt;
    internal static UString* linesNodeInterfaceId;
    internal static UString* iev;
    internal static UString* textNodeInterfaceId;
    internal static UString* trianglesNodeInterfaceId;
    internal static UString* OGSLinkNamespaceKey;
    /// <summary>
    /// Passed to FindAttachable on the attachable part of a draw context, eight bytes in, to find
    /// the attached render context. Agent_GetRenderContext and the two-sided face stage's Activate
    /// and Deactivate use it this way.
    /// </summary>
    internal static UString* renderContextTypeId;
    /// <summary>
    /// AmbientOcclusionShaderAgent_GetInterface returns the view 32 bytes into the agent only when
    /// the requested id is this pointer. Other ids go to the AAgent lookup.
    /// </summary>
    internal static UString* ambientOcclusionShaderUniqueId;
    /// <summary>
    /// ViewportNode_GetInterface returns the node itself when handed this exact pointer. Any other
    /// pointer, even one naming the same string, goes to the scene node base lookup.
    /// </summary>
    internal static UString* viewportNodeInterfaceId;
    internal static UString* worldInterfaceName;
    internal static UString* s_changePacketInterfaceId;
    internal static UString* s_decalRenderItemInterfaceId;
    internal static UString* s_geometryNodeInterfaceId;
    internal static UString* s_passFlagInterfaceId;
    internal static UString* s_renderNodeInterfaceId;

    // The native names the lazily made ids above are built from.
    internal static sbyte* catalystBucketKeyInterfaceName;
    internal static sbyte* lodConsolidatedWorldInterfaceName;

    // Class ids of the native classes.
    internal static int aggregateWorldClassId;
    internal static int catalystBucketKeyClassId;
    internal static int lodConsolidatedWorldClassId;
    internal static int stageRendererClassId;
    internal static int dxu;
    internal static int eie;
    internal static int NodeCapPairClass;

    /// <summary>
    /// The change types the consolidated world takes notice of.
    /// </summary>
    internal static uint relevantChangeTypes;

    // Shader agent ids.
    internal static UString ambientOcclusionShaderAgentId;
    internal static UString hiddenLinesShaderAgentId;
    internal static UString illustrationShaderAgentId;
    internal static UString twoSidedFaceShaderAgentId;
    internal static UString positioningShaderAgentId;
    internal static UString selectionOldShaderAgentId;
    internal static UString selectionShaderAgentId;
    internal static UString silhouetteShaderAgentId;

    internal static bool jlu;
    internal static DrawManager* drawManager;
    /// <summary>
    /// Agent_Finalize decrements this for every agent kind and detaches the render context from the
    /// draw context only on reaching exactly zero. For example, with two agents prepared, the first
    /// finalize leaves 1 and keeps the context, and the second leaves 0 and detaches it. Starting
    /// from 0, a finalize leaves -1 and skips the detach.
    /// </summary>
    internal static int preparedAgentCount;
    internal static float s_pointCubeScale;
    internal static double s_pointCutDown;

    // Set once by the module's static initializers, and read nowhere else.
    internal static int agentIdentifier, agentRegistry, ambientOcclusionShaderAgentIdentifier;
    internal static int ambientOcclusionShaderAgentRegistry, analysisIdentifier, analysisRegistry;
    internal static int attributeAgentIdentifier, attributeAgentRegistry, buildInit01, buildInit02;
    internal static int buildInit03, buildInit04, buildInit05, buildInit06, buildInit07;
    internal static int buildInit08, buildInit09, buildInit10, buildInit11, buildInit12, ckc, cke;
    internal static int cmg, cmi, colorConversionIdentifier, colorConversionRegistry, cqx, cqz;
    internal static int cri, crk, dfk, dfm, dii, dik, dob, dod, dsn, dsp, dvs, dvu, dwd, dwf, dxp;
    internal static int dxr, ebz, ecb, egb, egd, ehe, ehg, ehz, eib, eim, eio, evp, evr, idd, idf;
    internal static int ieq, ies, ifb, ifd, ifn, ifp, ild, ilf, imc, ime, imx, imz, jkg, jki, jtf;
    internal static int jth, jud, juf, jww, jwy, ktd, ktf, kth, ktj, ktl, ktn, ktp, ktr, ktt, ktv;
    internal static int ktx, ktz, kub, kud, kuf, kuh, kuj, kul, kun, kup, renderSupportIdentifier;
    internal static int renderSupportRegistry, s_ambientOcclusionStaticA;
    internal static int s_ambientOcclusionStaticB, s_analysesStaticA, s_analysesStaticB;
    internal static int s_cappingStaticA, s_cappingStaticB, s_extrusionInitial;
    internal static int s_extrusionSubsequent, s_incrementalInitial, s_incrementalSubsequent;
    internal static int s_nonIncrementalInitial, s_nonIncrementalSubsequent;
    internal static int s_occlusionTypeStaticA, s_occlusionTypeStaticB, s_renderContextStaticA;
    internal static int s_renderContextStaticB, s_solidEffectStaticA, s_solidEffectStaticB;
    internal static int stageSupportIdentifier, stageSupportRegistry, staticMember01;
    internal static int staticMember02, staticMember03, staticMember04, staticMember05;
    internal static int staticMember06, staticMember07, staticMember08, staticMember09;
    internal static int staticMember10, staticMember11, staticMember12;
    /// <summary>
    /// Each Identifier and Registry pair here is written by its own Initialize method. For example,
    /// InitializeTwoSidedFaceShaderAgentIdentifier stores GetModuleIdentifier() and
    /// InitializeTwoSidedFaceShaderAgentRegistry stores GetModuleRegistry().
    /// </summary>
    internal static int twoSidedFaceShaderAgentIdentifier, twoSidedFaceShaderAgentRegistry;
    internal static int twoSidedFaceStageIdentifier, twoSidedFaceStageRegistry;
    internal static int vectorConversionIdentifier, vectorConversionRegistry;
    internal static int viewportNodeIdentifier, viewportNodeRegistry;
}
