/*
 * Gives the Users group full control of the folder holding the running executable, then empties
 * and removes its Data subfolder. Files are deleted before DeletePath runs, because non-recursive
 * Directory.Delete fails on a directory that still has entries. Each step swallows its own
 * exceptions, so the program ends quietly whatever fails.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace CISetupConfig
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string dir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                AddSecurityControll2Folder(dir);
                dir = Path.Combine(dir, "Data");
                if (Directory.Exists(dir))
                {
                    // Each file gets its own try so one locked file does not stop the rest; a file
                    // left behind keeps its directory non-empty, and DeletePath then leaves that
                    // directory standing.
                    foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                    {
                        try
                        {
                            File.Delete(file);
                        }
                        catch
                        {
                        }
                    }
                    DeletePath(dir);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes an empty directory tree depth-first, children before parent; a failure is caught
        /// inside that call, so sibling branches are still tried.
        /// </summary>
        static void DeletePath(string path)
        {
            try
            {
                if (Directory.Exists(path))
                {
                    foreach (string dir in Directory.GetDirectories(path))
                    {
                        DeletePath(dir);
                    }
                    Directory.Delete(path);
                }
            }
            catch
            {
            }
        }

        static void AddSecurityControll2Folder(string dirPath)
        {
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(dirPath); 
                DirectorySecurity dSecurity = dInfo.GetAccessControl(AccessControlSections.All); 
                bool fullcontrolAdded = false;
                // Reads explicit and inherited rules as account names; a rule counts only if the
                // name contains \Users after at least one character (BUILTIN\Users matches at
                // index 7) and its rights equal FullControl exactly.
                foreach (FileSystemAccessRule rule in dSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
                {
                    if (rule.IdentityReference.Value.IndexOf(@"\Users") > 0)
                    {
                        if (rule.FileSystemRights.CompareTo(FileSystemRights.FullControl) == 0)
                        {
                            fullcontrolAdded = true;
                        }
                    }
                }
                if (!fullcontrolAdded)
                {
                    // add Full Control Allow to Users
                    InheritanceFlags iFlags = InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
                    // Container and object inheritance carry the grant to every subfolder and file
                    // below.
                    FileSystemAccessRule fs = new FileSystemAccessRule("Users", FileSystemRights.FullControl, iFlags, PropagationFlags.None, AccessControlType.Allow);
                    bool result = false;
                    dSecurity.ModifyAccessRule(AccessControlModification.Add, fs, out result);
                    dInfo.SetAccessControl(dSecurity);
                }
            }
            catch
            {
            }
        }
    }
}
