// Stand-in for ASP.NET's aspnet_regiis.exe: registers nothing, prints what it was asked and exits 0.
using System;

namespace aspnet_regiis
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.WriteLine("aspnet_regiis (stand-in): " + string.Join(" ", args));
            return 0;
        }
    }
}
