using System;
using System.IO;
using System.Security;
using System.Windows.Forms;
using Leap;
using Leap_v1.Properties;

namespace Leap_v1
{
    /// <summary>
    /// The main window. It shows the state and counts that LeapListener publishes, and records a
    /// named gesture into a new gesture file.
    /// </summary>
    public partial class FrmMain : Form
    {
        /// <summary>
        /// 1 while recording. LeapListener appends frames to the gesture file only then.
        /// </summary>
        public static int recordFlag = 0;
        /// <summary>
        /// The gesture file being recorded, "" when none.
        /// </summary>
        public static string pathGestFileName = "";

        //The device type written into each gesture file.
        private const string deviceType = "Leap Motion Controller";

        private Controller controller;
        private LeapListener listener;

        public FrmMain()
        {
            InitializeComponent();
            txtGestName.Text = Resources.gestName;
        }

        //The controller and listener start when the window loads, not in the constructor: the
        //listener makes a FrmMain of its own, which would then make another listener.
        private void FrmMain_Load(object sender, EventArgs e)
        {
            controller = new Controller();
            listener = new LeapListener();
            controller.AddListener(listener);
            tmrRefresh.Start();
        }

        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            tmrRefresh.Stop();
            controller.RemoveListener(listener);
            controller.Dispose();
        }

        //The listener's callbacks come on the controller's thread, so the labels are refreshed here.
        private void tmrRefresh_Tick(object sender, EventArgs e)
        {
            lblState.Text = "State: " + LeapListener.leapState;
            lblHandCount.Text = "Hands: " + LeapListener.handCount;
            lblFingerCount.Text = "Fingers: " + LeapListener.fingerCount;
            lblFrameCount.Text = "Frames: " + LeapListener.frameCount;
        }

        //Each recording gets a new gesture file in a folder named by folderIndex, and the index is
        //kept for the next recording, so no earlier file is overwritten.
        private void btnRecord_Click(object sender, EventArgs e)
        {
            string folder = Settings.Default.folderIndex;
            Settings.Default.folderIndex = (int.Parse(folder) + 1).ToString();
            Settings.Default.Save();
            Directory.CreateDirectory(folder);
            string path = Path.GetFullPath(Path.Combine(folder, txtGestName.Text + ".xml"));
            File.WriteAllText(path, string.Format(Resources.fileInfoGest, "\t", Resources.gestElement,
                SecurityElement.Escape(txtGestName.Text), deviceType, DateTime.Now.ToString("s")));
            pathGestFileName = path;
            lblPath.Text = "File: " + path;
            LeapListener.frameCount = 0;
            recordFlag = 1;
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            recordFlag = 0;
        }
    }
}
