// Stand-in for the CSharp___DllImport native library: it prints the shutdown request and never restarts this machine.
using System;

namespace CSharp___DllImport
{
    public enum EWX { RESTARTPHONE }

    public static class Phone
    {
        public static class OS
        {
            public static void Shutdown(EWX flags)
            {
                Console.WriteLine("Shutdown requested: EWX." + flags);
            }
        }
    }
}
