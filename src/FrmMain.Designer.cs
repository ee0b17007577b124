namespace Leap_v1
{
    partial class FrmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblState = new System.Windows.Forms.Label();
            this.lblHandCount = new System.Windows.Forms.Label();
            this.lblFingerCount = new System.Windows.Forms.Label();
            this.lblFrameCount = new System.Windows.Forms.Label();
            this.lblGestName = new System.Windows.Forms.Label();
            this.txtGestName = new System.Windows.Forms.TextBox();
            this.btnRecord = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.lblPath = new System.Windows.Forms.Label();
            this.tmrRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(12, 12);
            this.lblState.Name = "lblState";
            this.lblState.TabIndex = 0;
            this.lblState.Text = "State: ";
            // 
            // lblHandCount
            // 
            this.lblHandCount.AutoSize = true;
            this.lblHandCount.Location = new System.Drawing.Point(12, 37);
            this.lblHandCount.Name = "lblHandCount";
            this.lblHandCount.TabIndex = 1;
            this.lblHandCount.Text = "Hands: 0";
            // 
            // lblFingerCount
            // 
            this.lblFingerCount.AutoSize = true;
            this.lblFingerCount.Location = new System.Drawing.Point(12, 62);
            this.lblFingerCount.Name = "lblFingerCount";
            this.lblFingerCount.TabIndex = 2;
            this.lblFingerCount.Text = "Fingers: 0";
            // 
            // lblFrameCount
            // 
            this.lblFrameCount.AutoSize = true;
            this.lblFrameCount.Location = new System.Drawing.Point(12, 87);
            this.lblFrameCount.Name = "lblFrameCount";
            this.lblFrameCount.TabIndex = 3;
            this.lblFrameCount.Text = "Frames: 0";
            // 
            // lblGestName
            // 
            this.lblGestName.AutoSize = true;
            this.lblGestName.Location = new System.Drawing.Point(12, 117);
            this.lblGestName.Name = "lblGestName";
            this.lblGestName.TabIndex = 4;
            this.lblGestName.Text = "Gesture name:";
            // 
            // txtGestName
            // 
            this.txtGestName.Location = new System.Drawing.Point(110, 114);
            this.txtGestName.Name = "txtGestName";
            this.txtGestName.Size = new System.Drawing.Size(160, 20);
            this.txtGestName.TabIndex = 5;
            // 
            // btnRecord
            // 
            this.btnRecord.Location = new System.Drawing.Point(12, 145);
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.Size = new System.Drawing.Size(90, 25);
            this.btnRecord.TabIndex = 6;
            this.btnRecord.Text = "Record";
            this.btnRecord.UseVisualStyleBackColor = true;
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // btnStop
            // 
            this.btnStop.Location = new System.Drawing.Point(110, 145);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(90, 25);
            this.btnStop.TabIndex = 7;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(12, 182);
            this.lblPath.Name = "lblPath";
            this.lblPath.TabIndex = 8;
            this.lblPath.Text = "File: ";
            // 
            // tmrRefresh
            // 
            this.tmrRefresh.Tick += new System.EventHandler(this.tmrRefresh_Tick);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 210);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblHandCount);
            this.Controls.Add(this.lblFingerCount);
            this.Controls.Add(this.lblFrameCount);
            this.Controls.Add(this.lblGestName);
            this.Controls.Add(this.txtGestName);
            this.Controls.Add(this.btnRecord);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.lblPath);
            this.Name = "FrmMain";
            this.Text = "Gesture recorder";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.Label lblHandCount;
        private System.Windows.Forms.Label lblFingerCount;
        private System.Windows.Forms.Label lblFrameCount;
        private System.Windows.Forms.Label lblGestName;
        private System.Windows.Forms.TextBox txtGestName;
        private System.Windows.Forms.Button btnRecord;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.Timer tmrRefresh;
    }
}
