// Stand-in for the OGS renderer: its native shapes, used through pointers and byte offsets; the few
// managed uses keep only what was set.

namespace OGS.Graphics
{
    public struct AAgent { }
    public struct ARenderNode { }
    public struct BaseBucketKey { }
    public struct ChangePacket { }
    public struct GeometryNode { }
    public struct IStage { }
    public struct ItemChangePacket { }
    public struct LODConsolidatedWorld { }
    public struct RenderNode3dTemplate { }
    public struct RenderNodeList { }
    public struct RenderNodeTemplate { }
    public struct ScriptInterpreter { }
    public struct TraversalState { }

    public struct IChangePacket { }

    public enum EAgentControl
    {
        kContinue,
        kHandled
    }
    public struct Tile { }
    public struct ScriptFragment { }
    public struct ListOfPUStrings { }
    public struct BaseStage { }
    public struct AParentStage { }
    public struct SScriptCommand
    {
        public struct Argument { }
    }
    public struct StageLinks { }
    public struct gt { }
    public struct hu { }

    public struct StageView
    {
        public StageLinks m_viewLinks;
    }
}
