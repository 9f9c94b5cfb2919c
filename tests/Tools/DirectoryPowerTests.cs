/*
 * Checks that SetupPower.AddDirectoryUserPower turns a letter code into directory rights for a
 * named account, working on a fresh temporary folder that is removed afterwards. Under Mono the
 * call is expected to fail with PlatformNotSupportedException raised from GetAccessControl.
 * Elsewhere the test reads the folder's rules for the Everyone SID, combines the allowed rights
 * and expects Read and Write but not ChangePermissions.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using DirectoryPower;
using Xunit;

namespace Tests.Tools
{
    public class DirectoryPowerTests
    {
        [Fact]
        public void AddDirectoryUserPower_GrantsTheRightsOfTheUppercaseLetters()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                var setupPower = new SetupPower();
                if (Type.GetType("Mono.Runtime") != null)
                {
                    // Mono keeps no NTFS ACLs: the job ends where it reads the folder's security.
                    var ex = Assert.Throws<PlatformNotSupportedException>(() => setupPower.AddDirectoryUserPower(dir, "Everyone", "RWc"));
                    Assert.Contains("GetAccessControl", ex.StackTrace);
                    return;
                }
                setupPower.AddDirectoryUserPower(dir, "Everyone", "RWc");
                var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // Only explicit rules are read, not inherited ones, and they are translated to
                // SIDs so the comparison with WorldSid does not depend on the localized account
                // name; the zero seed means no matching rule gives an empty set.
                FileSystemRights rights = new DirectoryInfo(dir).GetAccessControl()
                    .GetAccessRules(true, false, typeof(SecurityIdentifier)).Cast<FileSystemAccessRule>()
                    .Where(r => r.IdentityReference.Equals(everyone) && r.AccessControlType == AccessControlType.Allow)
                    .Aggregate((FileSystemRights)0, (all, r) => all | r.FileSystemRights);
                // Masking keeps extra bits on the rule from failing the check.
                Assert.Equal(FileSystemRights.Read | FileSystemRights.Write, rights & (FileSystemRights.Read | FileSystemRights.Write));
                // The lowercase "c" adds nothing.
                Assert.Equal((FileSystemRights)0, rights & FileSystemRights.ChangePermissions);
            }
            finally
            {
                // The non-recursive delete works because the test puts nothing inside the folder.
                Directory.Delete(dir);
            }
        }
    }
}
