/*
 * Calls WebSiteMaker.Program's non-public static Main through reflection and inspects its private
 * static dotNetFullPath field and the process exit code. The first test expects the framework
 * folder to default to v4.0.30319 with a single argument and to follow the value after "-version"
 * when it is given, with Main returning rather than throwing when the site folder is missing or
 * cannot be a path. The second test captures console output and expects the failure message and
 * exit code 1.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests.Tools
{
    public class WebSiteMakerTests
    {
        static readonly Type Program = Assembly.Load("WebSiteMaker").GetType("WebSiteMaker.Program");

        [Fact]
        public void Main_TakesTheVersionOnlyAfterMinusVersion_AndEndsQuietlyWithoutASiteFolder()
        {
            MethodInfo main = Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo dotNetFullPath = Program.GetField("dotNetFullPath", BindingFlags.NonPublic | BindingFlags.Static);
            string framework = Environment.GetEnvironmentVariable("windir") + @"\Microsoft.NET\Framework\";

            // Too few arguments: the default version, then the missing SITE_DIR ends Main with no exception.
            main.Invoke(null, new object[] { new[] { "galrelix" } });
            Assert.Equal(framework + @"v4.0.30319\", dotNetFullPath.GetValue(null));

            // A folder no path can hold stops Main before it reaches IIS, after the version is taken.
            main.Invoke(null, new object[] { new[] { "galrelix", "\0", "-version", "v2.0.50727" } });
            Assert.Equal(framework + @"v2.0.50727\", dotNetFullPath.GetValue(null));
        }

        [Fact]
        public void Main_WithoutASiteFolder_SaysWhyAndEndsWithAnError()
        {
            MethodInfo main = Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // ExitCode and Console.Out are process-wide, so both are set before the call and
            // restored in finally to keep this test's values out of other tests.
            Environment.ExitCode = 0;
            try
            {
                main.Invoke(null, new object[] { new[] { "galrelix" } });
                Assert.Contains("部署网站失败", output.ToString());
                Assert.Equal(1, Environment.ExitCode);
            }
            finally
            {
                Console.SetOut(console);
                Environment.ExitCode = 0;
            }
        }
    }
}
