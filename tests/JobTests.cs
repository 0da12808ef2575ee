/*
 * End-to-end tests of the built program. Each Run starts RestartPhone.dll under dotnet and writes
 * a script to its standard input, in which each line is a tap or an answer to a question. It
 * returns the exit code and everything the program printed. Launches within one test share a data
 * folder, so a later Run sees the settings and tiles that an earlier Run saved when it closed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace RestartPhone.Tests
{
    // Each test runs the program as a user does, through its start, with its own isolated store.
    public class JobTests
    {
        private const string Question = "Do you really want to restart your phone?";
        private const string Restart = "Shutdown requested: EWX.RESTARTPHONE";
        private const string TileUri = "/MainPage.xaml?parameter=tile";
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a fresh, empty folder, and
        /// every Run in that test uses the same one.
        /// </summary>
        private readonly string dataHome = Directory.CreateTempSubdirectory().FullName;

        private (int Code, string Output) Run(string input, params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "RestartPhone.dll"));
            foreach (string arg in args)
                start.ArgumentList.Add(arg);
            // On Unix, .NET places the application's local data, and so the isolated store, under
            // XDG_DATA_HOME, which keeps these runs apart from each other and from the user's own
            // store.
            start.Environment["XDG_DATA_HOME"] = dataHome;
            using Process process = Process.Start(start);
            process.StandardInput.Write(input);
            // Closing the input makes ReadLine return null. The host loop then ends after the last
            // line even without "back", and an unanswered ok/cancel question counts as Cancel.
            process.StandardInput.Close();
            // The output is read to the end before WaitForExit, so a full output pipe cannot leave
            // both processes waiting on each other.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void LaunchAsksFirstAndTheToggleShowsAndStoresTheChoice()
        {
            // The first launch asks; the toggle shows that, so one tap turns asking off.
            var first = Run("toggleSwitchAsk\nbuttonRestart\nback\n");
            Assert.Equal(0, first.Code);
            Assert.DoesNotContain(Question, first.Output);
            Assert.Contains(Restart, first.Output);
            // The choice holds at the next launch, and the toggle shows it: one tap turns asking on again.
            var second = Run("buttonRestart\n");
            Assert.DoesNotContain(Question, second.Output);
            var third = Run("toggleSwitchAsk\nbuttonRestart\ncancel\n");
            Assert.Contains(Question, third.Output);
            Assert.DoesNotContain(Restart, third.Output);
        }

        [Fact]
        public void RestartButtonRestartsWhenTheQuestionIsAnsweredOk()
        {
            var accepted = Run("buttonRestart\nok\n");
            Assert.Contains(Question, accepted.Output);
            Assert.Contains(Restart, accepted.Output);
        }

        [Fact]
        public void PinPinsTheTileOnceAcrossLaunches()
        {
            var first = Run("pin\npin\n");
            Assert.Equal(0, first.Code);
            // The second pin finds the uri among the stored tiles. Its one-argument
            // MessageBox.Show has an empty caption and an OK button, so only the bare text and a
            // newline are printed, and no input line is read.
            Assert.Equal("Pinned tile \"Restart Phone\": " + TileUri + "\nYou already pinned the restart tile.\n", first.Output);
            Assert.Equal("You already pinned the restart tile.\n", Run("pin\n").Output);
        }

        [Fact]
        public void HyperlinkOpensTheForumThread()
        {
            Assert.Contains("Opening http://forum.xda-developers.com/showthread.php?t=1006331", Run("hyperlinkButton\n").Output);
        }

        [Fact]
        public void TileLaunchRestartsAtOnceOnlyWhenAskingIsOff()
        {
            // Asking is on at a fresh start, so the tile launch asks, and "cancel" declines.
            var declined = Run("cancel\n", TileUri);
            Assert.Equal(0, declined.Code);
            Assert.Contains(Question, declined.Output);
            Assert.DoesNotContain(Restart, declined.Output);
            // One tap turns asking off, and the choice is saved when the input ends.
            Run("toggleSwitchAsk\n");
            var atOnce = Run("", TileUri);
            Assert.DoesNotContain(Question, atOnce.Output);
            Assert.Contains(Restart, atOnce.Output);
        }

        [Fact]
        public void UnknownPageEndsTheApplication()
        {
            var failed = Run("", "/Nowhere.xaml");
            // The stub frame's failure message includes the uri, and when no handler marks the
            // failure handled, Main returns 1.
            Assert.Equal(1, failed.Code);
            Assert.Contains("/Nowhere.xaml", failed.Output);
        }
    }
}
