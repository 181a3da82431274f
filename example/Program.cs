// The program's start: does the absent CAD host's part, and no more.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "render-frame")
            {
                return OGSLinkStart.RenderFrame(Console.Out);
            }
            return 0;
        }
    }
}
