// Stand-in for the geometry library's points, vectors and curves that FISketchUtil uses, compiled into
// FISketchUtil; not the real API. A curve copy keeps its source's state, and reverseParam marks the
// curve reversed so a caller can read it back.

public struct AcGePoint3d
{
    public double x;
    public double y;
    public double z;
}

public struct AcGeVector3d
{
    public double x;
    public double y;
    public double z;
}

public abstract class AcGeCurve3d
{
    public bool Reversed { get; protected set; }
}

public class AcGeLineSeg3d : AcGeCurve3d
{
}

public class AcGeCircArc3d : AcGeCurve3d
{
}

public class AcGeEllipArc3d : AcGeCurve3d
{
    public AcGeEllipArc3d() { }
    public AcGeEllipArc3d(AcGeEllipArc3d source) { Reversed = source.Reversed; }

    public AcGeEllipArc3d reverseParam() { Reversed = !Reversed; return this; }
}

public class AcGeNurbCurve3d : AcGeCurve3d
{
    public AcGeNurbCurve3d() { }
    public AcGeNurbCurve3d(AcGeNurbCurve3d source) { Reversed = source.Reversed; Degenerate = source.Degenerate; }

    public bool Degenerate { get; set; }

    public bool isDegenerate() { return Degenerate; }
    public AcGeNurbCurve3d reverseParam() { Reversed = !Reversed; return this; }
}
