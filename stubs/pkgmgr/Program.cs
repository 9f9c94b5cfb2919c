// Stand-in for Windows' pkgmgr.exe: installs nothing, prints what it was asked and exits 0.
using System;

namespace pkgmgr
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("pkgmgr (stand-in): " + string.Join(" ", args));
            return 0;
        }
    }
}
