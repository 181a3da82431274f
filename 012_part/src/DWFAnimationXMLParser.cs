using System;
using System.Collections;
using System.Xml;
using DWFCore;
using DWFToolkit;

unsafe partial class DWFAnimationXMLParser
{
    public DWFAnimationXMLParser()
    {
        m_animationTable = null;
    }

    /// <summary>
    /// Must run before parsing so the parser has its package content and starts from a reset state.
    /// </summary>
    public void InitXmlParser(DWFContent* pContent)
    {
        m_pContent = pContent;
        ResetState();
    }

    public void ParseAnimation(AnimationDataNode* animation)
    {
        ParseAnimation(animation, true);
    }

    public int ParseAnimationNode(XmlNode animationNode, AnimationDataNode* sequence)
    {
        // A null node parses nothing and returns 0.
        if (null == animationNode)
            return 0;

        int iSteps = ParseAnimationElement(animationNode);
        // The steps parsed are the sequence's own: it starts at its first step, none played yet.
        if (null != sequence && iSteps > 0)
        {
            sequence->m_pFirstChild = (AnimationDataNode*)(IntPtr)m_animationTable[FirstStepElement(animationNode)];
            sequence->m_iStepCount = iSteps;
            sequence->m_iCurrentStep = 0;
        }
        return iSteps;
    }

    /// <summary>
    /// Forgets every step parsed before; parsing is recursive until told otherwise.
    /// </summary>
    private void ResetState()
    {
        m_animationTable = new Hashtable();
        m_bRecursive = true;
    }

    /// <summary>
    /// Parses the animation whose XML the node's definition holds; with bRecursive each step's own
    /// steps are parsed too.
    /// </summary>
    private void ParseAnimation(AnimationDataNode* animation, bool bRecursive)
    {
        m_bRecursive = bRecursive;
        XmlDocument document = new XmlDocument();
        document.LoadXml(animation->m_strDefinition.ToString());
        ParseAnimationNode(document.DocumentElement, animation);
    }

    /// <summary>
    /// Makes a step of each child element, read from its attributes, and returns how many it made.
    /// Each step is kept in the animation table under its element.
    /// </summary>
    private int ParseAnimationElement(XmlNode animationNode)
    {
        int iSteps = 0;
        foreach (XmlNode child in animationNode.ChildNodes)
        {
            XmlElement element = child as XmlElement;
            if (null == element)
                continue;

            AnimationDataNode* step = (AnimationDataNode*)Module1.AllocateMemory((uint)sizeof(AnimationDataNode));
            step->SetNameString(new DWFString(element.GetAttribute("name")));
            step->SetViewId(new DWFString(element.GetAttribute("viewId")));
            step->SetReference(new DWFString(element.GetAttribute("href")));
            step->SetDefinitionAndExpression(new DWFString(element.GetAttribute("definition")), new DWFString(element.GetAttribute("expression")));
            step->SetSmoothCamera("true" == element.GetAttribute("smoothCamera"));
            m_animationTable[element] = (IntPtr)step;
            if (m_bRecursive)
                ParseAnimationNode(element, step);
            iSteps++;
        }
        return iSteps;
    }

    private static XmlElement FirstStepElement(XmlNode animationNode)
    {
        foreach (XmlNode child in animationNode.ChildNodes)
        {
            if (child is XmlElement)
                return (XmlElement)child;
        }
        return null;
    }

    private DWFContent* m_pContent;
    private Hashtable m_animationTable;
    private bool m_bRecursive;
}
