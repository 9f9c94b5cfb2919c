/*
 * Creates the native security library's action object, choosing the 32-bit or 64-bit DLL by the
 * pointer size of the running process.
 */
using System;
using System.Runtime.InteropServices;

namespace ServerCommonLibrary.Dog
{
    public class SecClientLib
    {
        [DllImport("gsecurityx86.dll", EntryPoint = "CreateAction", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Ansi)]
        private static extern System.Int32 CreateActionX86([MarshalAs(UnmanagedType.Interface)] out System.Object action, System.Int32 version);

        [DllImport("gsecurityx64.dll", EntryPoint = "CreateAction", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Ansi)]
        private static extern System.Int32 CreateActionX64([MarshalAs(UnmanagedType.Interface)] out System.Object action, System.Int32 version);

        public static IAction CreateAction(int version)
        {
            System.Object CreateActionTemp;
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; each DLL is loaded only
            // when its extern is first called, so the other one need not be present.
            if (IntPtr.Size == 4)
            {
                // A failing HRESULT is turned into an exception here; success codes pass through.
                Marshal.ThrowExceptionForHR(CreateActionX86(out CreateActionTemp, version));
            }
            else
            {
                Marshal.ThrowExceptionForHR(CreateActionX64(out CreateActionTemp, version));
            }
            // The as cast yields null, without throwing, if the returned object does not implement
            // IAction.
            return CreateActionTemp as IAction;
        }

    }
}
