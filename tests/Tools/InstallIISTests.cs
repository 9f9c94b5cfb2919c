/*
 * Checks InstallIIS.Program.GetIisVersion through reflection by writing values under
 * HKLM\Software\Microsoft\InetStp. With MajorVersion 8 and MinorVersion 5 it expects 8.5, and
 * after MinorVersion is deleted it expects 0.0. The test runs only when that key is absent and
 * always deletes the whole key afterwards.
 */
using System;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace Tests.Tools
{
    public class InstallIISTests
    {
        const string InetStp = @"Software\Microsoft\InetStp";

        static Version GetIisVersion()
        {
            // The method is found by name among the public members and invoked with no target and
            // no arguments, so it has to be static and parameterless.
            return (Version)Assembly.Load("InstallIIS").GetType("InstallIIS.Program").GetMethod("GetIisVersion").Invoke(null, null);
        }

        [Fact]
        public void GetIisVersion_ReadsBothValues_AndEitherMissingMeansNone()
        {
            using (RegistryKey existing = Registry.LocalMachine.OpenSubKey(InetStp))
            {
                // A machine with a real web server keeps its key untouched.
                if (existing != null) return;
            }
            // Under Mono this is the file-backed registry (/etc/mono/registry, or MONO_REGISTRY_PATH).
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(InetStp))
                {
                    key.SetValue("MajorVersion", 8, RegistryValueKind.DWord);
                    key.SetValue("MinorVersion", 5, RegistryValueKind.DWord);
                }
                Assert.Equal(new Version(8, 5), GetIisVersion());

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(InetStp, true))
                    key.DeleteValue("MinorVersion");
                Assert.Equal(new Version(0, 0), GetIisVersion());
            }
            finally
            {
                // Passing false means no exception if the key is already gone, as when
                // CreateSubKey failed.
                Registry.LocalMachine.DeleteSubKeyTree(InetStp, false);
            }
        }
    }
}
