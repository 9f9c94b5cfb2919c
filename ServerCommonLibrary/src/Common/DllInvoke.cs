/*
 * Loads a native library by path when constructed and hands out managed delegates for its exports
 * by name. The finalizer releases the library, so delegates stay usable only while the instance is
 * reachable.
 */
using System;
using System.Runtime.InteropServices;

namespace ServerCommonLibrary.Common
{
    public class DllInvoke
    {
        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(String Path);
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr lib, String functionName);
        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr lib);
        private IntPtr library;

        public DllInvoke(string DllPath)
        {
            library = LoadLibrary(DllPath);
        }
        ~DllInvoke()
        {
            FreeLibrary(library);
        }
        public Delegate Invoke(string ApiName, Type t)
        {
            IntPtr api = GetProcAddress(library, ApiName);
            return Marshal.GetDelegateForFunctionPointer(api, t);
        }
    }
}
