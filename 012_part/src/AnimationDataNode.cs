/*
 * Holds one animation step or sequence in a fixed 288-byte layout. Setters store its name, view
 * id, reference, definition, expression and smooth-camera flag. A first-child pointer and step
 * counters let progress be read back as a fraction.
 */
using System.Runtime.InteropServices;
using DWFCore;

[StructLayout(LayoutKind.Explicit, Size = 288)]
unsafe struct AnimationDataNode
{
    public void SetViewId(DWFString strViewId)
    {
        m_strViewId = strViewId;
    }

    public void SetNameString(DWFString str)
    {
        m_strName = str;
    }

    public void SetReference(DWFString @ref)
    {
        m_strReference = @ref;
    }

    public void SetDefinitionAndExpression(DWFString zDef, DWFString zExp)
    {
        m_strDefinition = zDef;
        m_strExpression = zExp;
    }

    public void SetSmoothCamera(bool bSmoothCamera)
    {
        m_bSmoothCamera = bSmoothCamera;
    }

    public AnimationDataNode* GetChildNode()
    {
        return m_pFirstChild;
    }

    /// <summary>
    /// Fraction of the steps that have been played, 0 when there are no steps.
    /// </summary>
    public double GetProgressFraction()
    {
        if (m_iStepCount > 0)
        {
            int iCurrent = m_iCurrentStep;
            if (iCurrent >= 0)
            {
                // With 4 steps and current step 3 this gives 0.75; a negative current step falls
                // through and returns 0.
                return (double)iCurrent / (double)m_iStepCount;
            }
        }
        return 0.0;
    }

    [FieldOffset(244)]
    private bool m_bSmoothCamera;
    [FieldOffset(40)]
    private DWFString m_strViewId;
    [FieldOffset(8)]
    private DWFString m_strName;
    [FieldOffset(136)]
    private DWFString m_strReference;
    [FieldOffset(168)]
    internal DWFString m_strDefinition;
    [FieldOffset(200)]
    private DWFString m_strExpression;
    [FieldOffset(272)]
    public AnimationDataNode* m_pFirstChild;
    [FieldOffset(280)]
    internal int m_iStepCount;
    /// <summary>
    /// The current-step counter ends at byte 288, the struct's declared size, so any new field has
    /// to fit inside this layout.
    /// </summary>
    [FieldOffset(284)]
    internal int m_iCurrentStep;
}
