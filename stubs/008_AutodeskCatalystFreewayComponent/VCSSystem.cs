// Stand-in for the platform's native VCS system class that FIVCSSystem holds; not the real API.
public struct VCSSystem
{
    public int mReserved;
}
