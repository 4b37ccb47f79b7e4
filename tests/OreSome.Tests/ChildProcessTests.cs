/*
 * Runs the built game as a separate process for the menu jobs that end or restart it, so a test
 * can watch that process exit and find the one that replaces it. Start launches the executable
 * beside the test assembly with XDG_DATA_HOME set to a fresh temporary folder, so the saves land
 * there and Dispose can delete them. Key then drives the menus through xdotool in the focused
 * window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace OreSome.Tests
{
    /// <summary>
    /// The jobs that end or restart the program, run on the built game as a child process with keys sent by xdotool.
    /// </summary>
    public class ChildProcessTests : IDisposable
    {
        /// <summary>
        /// On Linux the local data folder follows XDG_DATA_HOME, so the game writes its saves under
        /// this folder, in OreSome/&lt;container&gt;/.
        /// </summary>
        readonly string saves = Directory.CreateTempSubdirectory("oresome-saves").FullName;
        Process game;

        void Start()
        {
            string dir = Path.GetDirectoryName(typeof(OreSomeGame).Assembly.Location);
            ProcessStartInfo info = new ProcessStartInfo(Path.Combine(dir, "OreSome")) { WorkingDirectory = dir, UseShellExecute = false };
            info.Environment["XDG_DATA_HOME"] = saves;
            game = Process.Start(info);
            // The fixed wait covers start-up, and the assertion catches a crash during it; xdotool
            // then waits for a window of this process and focuses it, so the keys reach the game.
            Thread.Sleep(8000);
            Assert.False(game.HasExited);
            Run("xdotool", "search --sync --pid " + game.Id + " windowfocus --sync");
        }

        static string Run(string file, string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        // A key held over several frames, as a person presses it.
        static void Key(string key)
        {
            Run("xdotool", "keydown " + key);
            Thread.Sleep(250);
            Run("xdotool", "keyup " + key);
            // The pause after the release gives the menu time to react before the next key.
            Thread.Sleep(700);
        }

        [Fact]
        public void ExitAskedAndAcceptedEndsTheProgram()
        {
            Start();
            // Up from the first entry selects the last one, which the test expects to be Exit; the
            // first Return asks to exit and the second accepts.
            Key("Up");
            Key("Return");
            Key("Return");
            Assert.True(game.WaitForExit(10000));
        }

        [Fact]
        public void ANewResolutionIsSavedAndTheProgramRestartsAtIt()
        {
            Start();
            // Three Downs reach Options; the first Return opens it and the second steps the
            // resolution on its first entry; Up from there selects Back, whose Return saves the
            // options and ends this process.
            Key("Down");
            Key("Down");
            Key("Down");
            Key("Return");
            Key("Return");
            Key("Up");
            Key("Return");
            Assert.True(game.WaitForExit(10000));
            string options = File.ReadAllText(Path.Combine(saves, "OreSome", "OreSome_Save", "OreSome_Options"));
            Assert.Contains("<Width>1360</Width>", options);
            // Gives the restarted process time to start and open its window.
            Thread.Sleep(5000);
            // The new process is the one that inherited this test's save folder.
            Process restarted = Process.GetProcessesByName("OreSome").FirstOrDefault(p => p.Id != game.Id && File.ReadAllText("/proc/" + p.Id + "/environ").Contains(saves));
            Assert.NotNull(restarted);
            try
            {
                string window = Run("xdotool", "search --sync --pid " + restarted.Id).Trim();
                Assert.Contains("1360x768", Run("xdotool", "getwindowgeometry " + window));
            }
            finally
            {
                // The restarted game is not held in the game field, so Dispose would leave it
                // running.
                restarted.Kill();
            }
        }

        public void Dispose()
        {
            if (!game.HasExited)
                game.Kill();
            Directory.Delete(saves, true);
        }
    }
}
