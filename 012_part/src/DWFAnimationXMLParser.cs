using System.Collections;
using System.Xml;
using DWFToolkit;

partial class DWFAnimationXMLParser
{
    public DWFAnimationXMLParser()
    {
        m_animationTable = null;
    }

    /// <summary>
    /// Must run before parsing so the parser has its package content and starts from a reset state.
    /// </summary>
    public void InitXmlParser(DWFContent pContent)
    {
        m_pContent = pContent;
        ResetState();
    }

    public void ParseAnimation(AnimationDataNode animation)
    {
        ParseAnimation(animation, true);
    }

    public int ParseAnimationNode(XmlNode animationNode, AnimationDataNode sequence)
    {
        // A null node parses nothing and returns 0.
        if (null == animationNode)
            return 0;

        return ParseAnimationElement(animationNode);
    }

    private DWFContent m_pContent;
    private Hashtable m_animationTable;
}
