/*
 * Starts the built game as its own dotnet process in the test assembly's folder, reads its
 * standard error and lets it run for up to 8 seconds. The test passes only if the game is still
 * running at that point and nothing on standard error contains "Exception".
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace OreSome.Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheBuiltProgramStartsAndRunsWithoutAnException()
        {
            string dir = Path.GetDirectoryName(typeof(OreSomeGame).Assembly.Location);
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "OreSome.dll")
            {
                WorkingDirectory = dir,
                RedirectStandardError = true,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                UseShellExecute = false,
            };
            using (Process game = Process.Start(info))
            {
                string errors = "";
                // Null Data marks the end of the stream, so it is not added to the text.
                game.ErrorDataReceived += (s, e) => { if (e.Data != null) errors += e.Data + "\n"; };
                game.BeginErrorReadLine();
                // Standard output is drained as well, though it is never used.
                game.BeginOutputReadLine();
                bool exited = game.WaitForExit(8000);
                if (!exited)
                    game.Kill(true);
                Assert.False(exited, "the game stopped by itself: " + errors);
                Assert.DoesNotContain("Exception", errors);
            }
        }
    }
}
