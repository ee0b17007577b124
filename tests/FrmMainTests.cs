/*
 * Drives the main window end to end. Each test writes a frames file, points LEAP_FRAMES at it,
 * shows a fresh FrmMain, then works the window through its controls by name and reads the static
 * fields of FrmMain and LeapListener. Start must come before Text, Click or Record, because they
 * all use form. The constructor moves the current directory into a random temp folder, so the
 * numbered recording folders land there. Dispose removes that folder after closing the window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Leap_v1.Properties;
using Xunit;

namespace Leap_v1.Tests
{
    /// <summary>
    /// Runs the main window as Program does, with the stand-in device playing the given frames,
    /// and drives it through its own controls.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private FrmMain form;

        public FrmMainTests()
        {
            // Recordings go into numbered folders under the current directory.
            Directory.CreateDirectory(folder);
            // btnRecord_Click creates folders relative to the current directory, so this keeps
            // recordings out of the real working folder.
            Environment.CurrentDirectory = folder;
        }

        public void Dispose()
        {
            // recordFlag is static and outlives the form. Clearing it first stops frames going to
            // a gesture file inside the folder that is deleted below, and means the next test
            // starts out not recording.
            FrmMain.recordFlag = 0;
            form.Close();
            form.Dispose();
            // The folder being deleted must not be the current directory, so the current directory
            // is moved out first.
            Environment.CurrentDirectory = Path.GetTempPath();
            Directory.Delete(folder, true);
        }

        private void Start(params string[] frames)
        {
            string path = Path.Combine(folder, "frames.txt");
            File.WriteAllLines(path, frames);
            Environment.SetEnvironmentVariable("LEAP_FRAMES", path);
            form = new FrmMain();
            form.Show();
        }

        private string Text(string control)
        {
            return form.Controls[control].Text;
        }

        private void Click(string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        /// <summary>
        /// Records until the listener has counted the given number of valid hands, then stops and
        /// waits for a frame that was under way.
        /// </summary>
        private string Record(int hands)
        {
            Click("btnRecord");
            WaitFor(() => LeapListener.frameCount >= hands);
            Click("btnStop");
            Thread.Sleep(200);
            return FrmMain.pathGestFileName;
        }

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
                // The labels change only when tmrRefresh ticks, which needs the message loop, so
                // it is pumped while waiting.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        [Fact]
        public void WindowShowsWhatTheListenerPublishes()
        {
            Start("1 R 0 200 0 0.1 0.2; 2 L -100 190 0 0.5 0.4 invalid");
            // The second hand is marked invalid, so five fingers means the listener counted only
            // the valid hand's fingers, while the hand count below includes both hands.
            WaitFor(() => Text("lblFingerCount") == "Fingers: 5");
            Assert.Equal("State: Connected", Text("lblState"));
            Assert.Equal("Hands: 2", Text("lblHandCount"));
            form.Close();
            // Close raises FormClosed, which removes the listener. That joins the controller
            // thread and then calls OnExit, so the state is already final when Close returns.
            Assert.Equal("Exited", LeapListener.leapState);
        }

        [Fact]
        public void RecordAppendsFramesUntilStop()
        {
            Start("1 R 0 200 0 0.1 0.2; 2 L -100 190 0 0.5 0.4");
            form.Controls["txtGestName"].Text = "Wave";
            string path = Record(6);
            string written = File.ReadAllText(path);
            // At about 50 ms a frame, 300 ms covers about six frames. An unchanged file proves
            // Stop halted the appends.
            Thread.Sleep(300);
            Assert.Equal(written, File.ReadAllText(path));
            XElement root = XDocument.Parse(written).Root;
            Assert.Equal("Wave", (string)root.Element("Gesture").Element("Name"));
            XElement[] hands = root.Elements("Frame").Elements("Hand").ToArray();
            Assert.Equal(LeapListener.frameCount, hands.Length);
            Assert.All(hands, hand => Assert.NotNull(hand.Element("Arm")));
            // Five fingers with four bones each gives 20 Bone elements per hand.
            Assert.All(hands, hand => Assert.Equal(20, hand.Element("Fingers").Elements("Finger").Elements("Bones").Elements("Bone").Count()));
        }

        [Fact]
        public void NextRecordingGoesToTheNextFolder()
        {
            Start("1 R 0 200 0 0.1 0.2");
            string first = Record(2);
            string written = File.ReadAllText(first);
            string second = Record(2);
            int index = int.Parse(Path.GetFileName(Path.GetDirectoryName(first)));
            Assert.Equal((index + 1).ToString(), Path.GetFileName(Path.GetDirectoryName(second)));
            Assert.Equal(written, File.ReadAllText(first));
            // Reload reads the saved settings back. After two recordings they must hold index+2,
            // which shows Save persisted each increment.
            Settings.Default.Reload();
            Assert.Equal((index + 2).ToString(), Settings.Default.folderIndex);
        }

        [Fact]
        public void InvalidHandsAndFramesWithNoHandsAreLeftOut()
        {
            // The empty second line plays as a frame with no hands, and hand 2 is invalid. Only
            // hand 1 may therefore appear, and no Frame element may be empty.
            Start("1 R 0 200 0 0.1 0.2; 2 L -100 190 0 0.5 0.4 invalid", "");
            XElement[] frames = XDocument.Load(Record(3)).Root.Elements("Frame").ToArray();
            Assert.NotEmpty(frames);
            Assert.All(frames, frame => Assert.Equal(new[] { "1" }, frame.Elements("Hand").Select(hand => (string)hand.Attribute("ID"))));
        }

        [Fact]
        public void RecordingGoesOnAfterTheFileIsRemoved()
        {
            Start("1 R 0 200 0 0.1 0.2");
            Click("btnRecord");
            string path = FrmMain.pathGestFileName;
            // Removed again until a frame finds it missing: a frame under way may write it back.
            WaitFor(() =>
            {
                File.Delete(path);
                return LeapListener.leapState.StartsWith("OnFrame ");
            });
            // The gesture file is written back as a bare root, and the wait below passes once a
            // later frame has appended to it again.
            File.WriteAllText(path, "<Gestures />");
            WaitFor(() =>
            {
                try
                {
                    return XDocument.Load(path).Root.Elements("Frame").Any();
                }
                catch (Exception)
                {
                    // Read while the listener was writing it.
                    return false;
                }
            });
        }
    }
}
