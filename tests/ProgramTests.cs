/*
 * Checks that running the CISetupConfig entry point with no arguments deletes a Data folder beside
 * its assembly, including nested files and an empty subfolder, while the assembly file remains.
 */
using System.IO;
using System.Reflection;
using Xunit;

namespace CISetupConfig.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainDeletesDataFolderWithFilesAndSubfolders()
        {
            Assembly program = Assembly.Load("CISetupConfig");
            string dir = Path.GetDirectoryName(program.Location);
            string data = Path.Combine(dir, "Data");
            Directory.CreateDirectory(Path.Combine(data, "sub"));
            Directory.CreateDirectory(Path.Combine(data, "empty"));
            File.WriteAllText(Path.Combine(data, "a.txt"), "a");
            File.WriteAllText(Path.Combine(data, "sub", "b.txt"), "b");

            // The null target works because an entry point is static.
            program.EntryPoint.Invoke(null, new object[] { new string[0] });

            Assert.False(Directory.Exists(data));
            Assert.True(File.Exists(program.Location));
        }
    }
}
