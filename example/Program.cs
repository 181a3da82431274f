// The program's start: does the absent CAD host's part, and no more.
using System;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 7 && args[0] == "dwf-import-line")
                return DwfTranslatorJoin.ImportLine(args);
            return 0;
        }
    }
}
