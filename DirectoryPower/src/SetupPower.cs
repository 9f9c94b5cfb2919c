/*
 * Grants a Windows account allow rights on a directory, inherited by its subfolders and files.
 * With exactly three arguments, Main passes the directory, the account and a rights-letter string.
 * Otherwise it grants the IIS users group read and write on the application's base directory. The
 * letters become FileSystemRights flags, and the rule is merged into the directory's existing ACL
 * before it is written back.
 */
using System;
using System.Security.Principal;
using System.Security.AccessControl;
using System.IO;

namespace DirectoryPower
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal de la aplicación.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            SetupPower setupPower = new SetupPower();
            if (args.Length == 3) setupPower.AddDirectoryUserPower(args[0], args[1], args[2]);
            else setupPower.AddIISUser();
        }
    }
    #region class SetupPower
    public class SetupPower : DirSecIGO
    {
        public void AddIISUser()
        {
            // Translating the well-known SID yields the group's name in the system's language
            // instead of hard-coding it.
            string iisUsers = new SecurityIdentifier("S-1-5-32-568").Translate(typeof(NTAccount)).Value;
            AddDirectoryUserPower(AppDomain.CurrentDomain.BaseDirectory, iisUsers, "RW");
        }

        public void AddDirectoryUserPower(string fileName, string account, string userRights)
        {
            // Letters are matched case-sensitively in any order and others are ignored, so "RW"
            // gives Read | Write while "rw" gives no rights.
            FileSystemRights fsr=0;
            if (userRights.Contains("R")) fsr |= FileSystemRights.Read;
            if (userRights.Contains("C")) fsr |= FileSystemRights.ChangePermissions;
            if (userRights.Contains("F")) fsr |= FileSystemRights.FullControl;
            if (userRights.Contains("W")) fsr |= FileSystemRights.Write;

            // Create a new DirectoryInfo object.
            DirectoryInfo dInfo = new DirectoryInfo(fileName);
            // Get a DirectorySecurity object that represents the 
            // current security settings.
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            // With PropagationFlags.None, the rule covers the folder itself plus the subfolders
            // and files beneath it.
            InheritanceFlags inheritanceFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            // Create the FileSystemAccessRule
            FileSystemAccessRule rule = new FileSystemAccessRule(account, fsr, inheritanceFlags, PropagationFlags.None, AccessControlType.Allow);
            bool modified;
            // Add the FileSystemAccessRule to the security settings.
            dSecurity.ModifyAccessRule(AccessControlModification.Add, rule, out modified);
            // Set the new access settings.
            dInfo.SetAccessControl(dSecurity);
        }
    }
    #endregion
    #region interface DirSecIGO
    public interface DirSecIGO
    {
        void AddIISUser();
    }
    #endregion
}
