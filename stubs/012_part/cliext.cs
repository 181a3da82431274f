// Stand-in for the STL/CLR (cliext) containers folder 012's storyboard export names: a managed deque of
// component instances (bfv/impl.bfs) and its random-access iterator (bfw).
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model.Objects;

namespace cliext
{
    public class bfv : impl.bfs
    {
    }

    public struct bfw
    {
        public impl.bfs _Mycont;
        public int _Myoffset;
        public bool equal_to(ref bfw right) { return _Mycont == right._Mycont && _Myoffset == right._Myoffset; }
    }

    namespace impl
    {
        public class bfs
        {
            public List<ComponentInstance> items = new List<ComponentInstance>();
            public int _Mysize { get { return items.Count; } }
            public void push_back(ComponentInstance value) { items.Add(value); }
            public void erase_n(int first, int last) { items.RemoveRange(first, last - first); }
        }
    }
}
