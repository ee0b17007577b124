/*
 * Receives Leap controller callbacks and keeps a status string and running hand, finger and
 * counter values in public static fields. While FrmMain.recordFlag equals 1, it also appends each
 * frame's hand data to an XML file. OnInit, OnConnect, OnDisconnect and OnExit only set leapState;
 * OnFrame does all the counting and recording. Recording needs FrmMain.pathGestFileName to name an
 * existing XML file with a root element, because each frame reloads that file, adds one Frame
 * element under the root and writes the whole document back. Recording failures are not rethrown;
 * their message is put into leapState instead.
 */
using System;
using System.Linq;
using Leap;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace Leap_v1
{
    /// <summary>
    /// Overrides the Listener callbacks. The controller argument is used only in OnFrame, to read
    /// the current frame; the other callbacks ignore it.
    /// </summary>
    class LeapListener : Listener
    {
        //Define state, hand,finger and the frames values.
        public static string leapState = "";
        /// <summary>
        /// These fields are static, so every LeapListener instance shares them. handCount counts
        /// every hand in the latest valid frame, valid or not, while fingerCount below counts only
        /// valid fingers.
        /// </summary>
        public static int handCount = 0;
        public static int fingerCount = 0;
        /// <summary>
        /// Never reset here. It grows by the number of valid hands in each valid frame seen while
        /// recording, not by one per frame: a frame with two valid hands adds 2, and a frame with
        /// none adds 0.
        /// </summary>
        public static int frameCount = 0;

        //Define an object for locking mechanism.
        private object thisLock = new object();

        //Define an XmlDocument object.
        private XmlDocument xmlLMDoc = new XmlDocument();

        //Define a Form
        private FrmMain frmMain = new FrmMain();

        /// <summary>
        /// Writes the line to the console with the prefix "Safe ", holding thisLock so that calls
        /// made on the same listener from several threads run one at a time. The lock is per
        /// instance, so two listeners do not wait on each other.
        /// </summary>
        private void SafeWriteLine(string line)
        {
            lock (thisLock)
            {
                Console.WriteLine("Safe " + line);
            }
        }

        //Method called from OnInit or Onconnect or OnExit events.
        public override void OnInit(Controller controller)
        {
            // leapState holds the name of the latest lifecycle event. OnFrame overwrites it with
            // error text when recording fails, and the next lifecycle event replaces that text.
            leapState = "Initialized";
        }

        public override void OnConnect(Controller controller)
        {
            leapState = "Connected";
        }

        public override void OnDisconnect(Controller controller)
        {
            leapState = "Disconnected";
        }

        public override void OnExit(Controller controller)
        {
            leapState = "Exited";
        }

        //Method called from the OnFrame event. The Frame object passed from the Controller Instance.
        public override void OnFrame(Controller controller)
        {
            //Get the frame.
            Frame frame = controller.Frame();
            // An invalid frame leaves handCount, fingerCount and frameCount as they were. The
            // recording block below still runs for it, because that block sits outside this check.
            if (frame.IsValid) //Count only the Valid Frames.
            {
                handCount = frame.Hands.Count;
                // Reset before counting so the value reflects this frame only. For example, four
                // fingers of which three are valid give 3, whatever the previous frame had.
                fingerCount = 0;
                // frame.Fingers spans the fingers of all hands in the frame, so two hands with
                // five valid fingers each give 10.
                for (int j = 0; j < frame.Fingers.Count; j++)
                {
                    Pointable finger = frame.Fingers[j];
                    if (finger.IsValid == true)
                    {
                        fingerCount++;
                    }
                }
                // Counting here runs only while recording, so frameCount stays fixed when
                // recordFlag is anything other than 1.
                if (FrmMain.recordFlag.Equals(1))
                {
                    for (int i = 0; i < frame.Hands.Count; ++i)
                    {
                        Hand hand = frame.Hands[i];
                        if (hand.IsValid == true)
                            frameCount++;
                    }
                }
            }
            // This try wraps the whole recording step. A failing Load, a bad path or a failing
            // property read ends this frame's recording and sets leapState instead of escaping
            // from OnFrame.
            try
            {
                if (FrmMain.recordFlag.Equals(1)) //Write into the file only it is recording.
                {
                    // Reloading from disk each frame discards whatever xmlLMDoc held, so the file
                    // is the only store of the recording. The cost of each load and save grows
                    // with the number of frames already written. If the file is missing or not
                    // well formed, Load throws and the outer catch records the message.
                    xmlLMDoc.Load(FrmMain.pathGestFileName);
                    XmlElement frm = xmlLMDoc.CreateElement("Frame");
                    // ID and Timestamp are written with plain ToString, so they appear as whole
                    // numbers with no fixed format.
                    frm.SetAttribute("ID", frame.Id.ToString());
                    frm.SetAttribute("Timestamp", frame.Timestamp.ToString());
                    // Invalid hands are skipped entirely, so their data never reaches the file
                    // even though they count toward handCount.
                    foreach (Hand hand in frame.Hands)
                    {
                        if (hand.IsValid == true)
                        {
                            XmlElement hnd = xmlLMDoc.CreateElement("Hand");
                            hnd.SetAttribute("ID", hand.Id.ToString());
                            hnd.SetAttribute("isValid", hand.IsValid.ToString());
                            // Any hand that is not flagged IsLeft is labelled "Right"; there is no
                            // third value.
                            if (hand.IsLeft == true) hnd.SetAttribute("Handedness", "Left");
                            else hnd.SetAttribute("Handedness", "Right");
                            // Numbers use the "0.00000" format, five decimal places, so 0.5
                            // becomes "0.50000". ToString without a culture follows the current
                            // culture, so the decimal separator may be a comma.
                            hnd.SetAttribute("GrabStrength", hand.GrabStrength.ToString("0.00000"));
                            hnd.SetAttribute("PinchStrength", hand.PinchStrength.ToString("0.00000"));
                            hnd.SetAttribute("PalmWidth", hand.PalmWidth.ToString("0.00000"));

                            XmlElement pp = xmlLMDoc.CreateElement("Palm_position");
                            // Each vector becomes text of the form "( x = .. y = .. z = .. Pitch =
                            // .. Roll = .. Yaw = .. )", with Pitch, Roll and Yaw read from the
                            // same Leap Vector. This element alone ends with an extra space after
                            // the closing bracket.
                            pp.InnerText = "( x = " + hand.PalmPosition.x.ToString("0.00000") + " y = " + hand.PalmPosition.y.ToString("0.00000") + " z = " + hand.PalmPosition.z.ToString("0.00000")
                                                   + " Pitch = " + hand.PalmPosition.Pitch.ToString("0.00000") + " Roll = " + hand.PalmPosition.Roll.ToString("0.00000") + " Yaw = " + hand.PalmPosition.Yaw.ToString("0.00000") + " ) ";
                            hnd.AppendChild(pp);
                            XmlElement pv = xmlLMDoc.CreateElement("Palm_velocity");
                            pv.InnerText = "( x = " + hand.PalmVelocity.x.ToString("0.00000") + " y = " + hand.PalmVelocity.y.ToString("0.00000") + " z = " + hand.PalmVelocity.z.ToString("0.00000")
                                                   + " Pitch = " + hand.PalmVelocity.Pitch.ToString("0.00000") + " Roll = " + hand.PalmVelocity.Roll.ToString("0.00000") + " Yaw = " + hand.PalmVelocity.Yaw.ToString("0.00000") + " )";
                            hnd.AppendChild(pv);
                            XmlElement pn = xmlLMDoc.CreateElement("Palm_normal");
                            pn.InnerText = "( x = " + hand.PalmNormal.x.ToString("0.00000") + " y = " + hand.PalmNormal.y.ToString("0.00000") + " z = " + hand.PalmNormal.z.ToString("0.00000")
                                                   + " Pitch = " + hand.PalmNormal.Pitch.ToString("0.00000") + " Roll = " + hand.PalmNormal.Roll.ToString("0.00000") + " Yaw = " + hand.PalmNormal.Yaw.ToString("0.00000") + " )";
                            hnd.AppendChild(pn);
                            XmlElement hd = xmlLMDoc.CreateElement("Direction");
                            hd.InnerText = "( x = " + hand.Direction.x.ToString("0.00000") + " y = " + hand.Direction.y.ToString("0.00000") + " z = " + hand.Direction.z.ToString("0.00000")
                                                   + " Pitch = " + hand.Direction.Pitch.ToString("0.00000") + " Roll = " + hand.Direction.Roll.ToString("0.00000") + " Yaw = " + hand.Direction.Yaw.ToString("0.00000") + " )";
                            hnd.AppendChild(hd);
                            // Basis groups the hand's three basis vectors as xBasis, yBasis and
                            // zBasis children, each in the same text form. It is attached to the
                            // hand only after all three children are added.
                            XmlElement hb = xmlLMDoc.CreateElement("Basis");

                            XmlElement xbasis = xmlLMDoc.CreateElement("xBasis");
                            xbasis.InnerText = "( x = " + hand.Basis.xBasis.x.ToString("0.00000") + " y = " + hand.Basis.xBasis.y.ToString("0.00000") + " z = " + hand.Basis.xBasis.z.ToString("0.00000")
                                                   + " Pitch = " + hand.Basis.xBasis.Pitch.ToString("0.00000") + " Roll = " + hand.Basis.xBasis.Roll.ToString("0.00000") + " Yaw = " + hand.Basis.xBasis.Yaw.ToString("0.00000") + " )";
                            hb.AppendChild(xbasis);
                            XmlElement ybasis = xmlLMDoc.CreateElement("yBasis");
                            ybasis.InnerText = "( x = " + hand.Basis.yBasis.x.ToString("0.00000") + " y = " + hand.Basis.yBasis.y.ToString("0.00000") + " z = " + hand.Basis.yBasis.z.ToString("0.00000")
                                                  + " Pitch = " + hand.Basis.yBasis.Pitch.ToString("0.00000") + " Roll = " + hand.Basis.yBasis.Roll.ToString("0.00000") + " Yaw = " + hand.Basis.yBasis.Yaw.ToString("0.00000") + " )";
                            hb.AppendChild(ybasis);
                            XmlElement zbasis = xmlLMDoc.CreateElement("zBasis");
                            zbasis.InnerText = "( x = " + hand.Basis.zBasis.x.ToString("0.00000") + " y = " + hand.Basis.zBasis.y.ToString("0.00000") + " z = " + hand.Basis.zBasis.z.ToString("0.00000")
                                                   + " Pitch = " + hand.Basis.zBasis.Pitch.ToString("0.00000") + " Roll = " + hand.Basis.zBasis.Roll.ToString("0.00000") + " Yaw = " + hand.Basis.zBasis.Yaw.ToString("0.00000") + " )";
                            hb.AppendChild(zbasis);
                            hnd.AppendChild(hb);
                            // The Arm element holds the arm's direction and its wrist and elbow
                            // positions, in that order.
                            Arm arm = hand.Arm;
                            XmlElement hrm = xmlLMDoc.CreateElement("Arm");
                            XmlElement adir = xmlLMDoc.CreateElement("Direction");
                            adir.InnerText = "( x = " + arm.Direction.x.ToString("0.00000") + " y = " + arm.Direction.y.ToString("0.00000") + " z = " + arm.Direction.z.ToString("0.00000")
                                                  + " Pitch = " + arm.Direction.Pitch.ToString("0.00000") + " Roll = " + arm.Direction.Roll.ToString("0.00000") + " Yaw = " + arm.Direction.Yaw.ToString("0.00000") + " )";
                            hrm.AppendChild(adir);
                            XmlElement wp = xmlLMDoc.CreateElement("WristPosition");
                            wp.InnerText = "( x = " + arm.WristPosition.x.ToString("0.00000") + " y = " + arm.WristPosition.y.ToString("0.00000") + " z = " + arm.WristPosition.z.ToString("0.00000")
                                                   + " Pitch = " + arm.WristPosition.Pitch.ToString("0.00000") + " Roll = " + arm.WristPosition.Roll.ToString("0.00000") + " Yaw = " + arm.WristPosition.Yaw.ToString("0.00000") + " )";
                            hrm.AppendChild(wp);
                            XmlElement ep = xmlLMDoc.CreateElement("ElbowPosition");
                            ep.InnerText = "( x = " + arm.ElbowPosition.x.ToString("0.00000") + " y = " + arm.ElbowPosition.y.ToString("0.00000") + " z = " + arm.ElbowPosition.z.ToString("0.00000")
                                                   + " Pitch = " + arm.ElbowPosition.Pitch.ToString("0.00000") + " Roll = " + arm.ElbowPosition.Roll.ToString("0.00000") + " Yaw = " + arm.ElbowPosition.Yaw.ToString("0.00000") + " )";
                            hrm.AppendChild(ep);
                            hnd.AppendChild(hrm);

                            XmlElement fgs = xmlLMDoc.CreateElement("Fingers");
                            // Count is taken from all of the hand's fingers, while the loop writes
                            // only the valid ones. So Count can exceed the number of Finger
                            // children.
                            fgs.SetAttribute("Count", hand.Fingers.Count.ToString());
                            foreach (Finger finger in hand.Fingers)
                            {
                                if (finger.IsValid == true)
                                {
                                    XmlElement fgr = xmlLMDoc.CreateElement("Finger");
                                    fgr.SetAttribute("ID", finger.Id.ToString());
                                    fgr.SetAttribute("isValid", finger.IsValid.ToString());
                                    fgr.SetAttribute("Type", finger.Type.ToString());
                                    fgr.SetAttribute("Length", finger.Length.ToString("0.00000"));
                                    fgr.SetAttribute("Width", finger.Width.ToString("0.00000"));
                                    XmlElement fp = xmlLMDoc.CreateElement("TipPosition");
                                    fp.InnerText = "( x = " + finger.TipPosition.x.ToString("0.00000") + " y = " + finger.TipPosition.y.ToString("0.00000") + " z = " + finger.TipPosition.z.ToString("0.00000")
                                                           + " Pitch = " + finger.TipPosition.Pitch.ToString("0.00000") + " Roll = " + finger.TipPosition.Roll.ToString("0.00000") + " Yaw = " + finger.TipPosition.Yaw.ToString("0.00000") + " )";
                                    XmlElement fv = xmlLMDoc.CreateElement("TipVelocity");
                                    fv.InnerText = "( x = " + finger.TipVelocity.x.ToString("0.00000") + " y = " + finger.TipVelocity.y.ToString("0.00000") + " z = " + finger.TipVelocity.z.ToString("0.00000")
                                                           + " Pitch = " + finger.TipVelocity.Pitch.ToString("0.00000") + " Roll = " + finger.TipVelocity.Roll.ToString("0.00000") + " Yaw = " + finger.TipVelocity.Yaw.ToString("0.00000") + " )";
                                    XmlElement fd = xmlLMDoc.CreateElement("Direction");
                                    fd.InnerText = "( x = " + finger.Direction.x.ToString("0.00000") + " y = " + finger.Direction.y.ToString("0.00000") + " z = " + finger.Direction.z.ToString("0.00000")
                                                           + " Pitch = " + finger.Direction.Pitch.ToString("0.00000") + " Roll = " + finger.Direction.Roll.ToString("0.00000") + " Yaw = " + finger.Direction.Yaw.ToString("0.00000") + " )";
                                    // TipPosition, TipVelocity and Direction are appended after
                                    // the finger's attributes, in that order, and before Bones.
                                    fgr.AppendChild(fp);
                                    fgr.AppendChild(fv);
                                    fgr.AppendChild(fd);

                                    Bone bone;
                                    XmlElement bones = xmlLMDoc.CreateElement("Bones");
                                    // Enum.GetValues returns the BoneType values sorted by their
                                    // numeric value. So every valid finger gets one Bone element
                                    // per enum member, always in the same order.
                                    foreach (Bone.BoneType boneType in (Bone.BoneType[])Enum.GetValues(typeof(Bone.BoneType)))
                                    {
                                        // The same bone variable is reused on each pass; every
                                        // value written below is read from the bone fetched here
                                        // for this boneType.
                                        bone = finger.Bone(boneType);
                                        XmlElement bn = xmlLMDoc.CreateElement("Bone");
                                        bn.SetAttribute("Type", boneType.ToString());
                                        bn.SetAttribute("Length", bone.Length.ToString("0.00000"));
                                        bn.SetAttribute("Width", bone.Width.ToString("0.00000"));
                                        XmlElement pj = xmlLMDoc.CreateElement("PrevJoint");
                                        pj.InnerText = "( x = " + bone.PrevJoint.x.ToString("0.00000") + " y = " + bone.PrevJoint.y.ToString("0.00000") + " z = " + bone.PrevJoint.z.ToString("0.00000")
                                                               + " Pitch = " + bone.PrevJoint.Pitch.ToString("0.00000") + " Roll = " + bone.PrevJoint.Roll.ToString("0.00000") + " Yaw = " + bone.PrevJoint.Yaw.ToString("0.00000") + " )";
                                        XmlElement nj = xmlLMDoc.CreateElement("NextJoint");
                                        nj.InnerText = "( x = " + bone.NextJoint.x.ToString("0.00000") + " y = " + bone.NextJoint.y.ToString("0.00000") + " z = " + bone.NextJoint.z.ToString("0.00000")
                                                              + " Pitch = " + bone.NextJoint.Pitch.ToString("0.00000") + " Roll = " + bone.NextJoint.Roll.ToString("0.00000") + " Yaw = " + bone.NextJoint.Yaw.ToString("0.00000") + " )";
                                        XmlElement bd = xmlLMDoc.CreateElement("Direction");
                                        bd.InnerText = "( x = " + bone.Direction.x.ToString("0.00000") + " y = " + bone.Direction.y.ToString("0.00000") + " z = " + bone.Direction.z.ToString("0.00000")
                                                               + " Pitch = " + bone.Direction.Pitch.ToString("0.00000") + " Roll = " + bone.Direction.Roll.ToString("0.00000") + " Yaw = " + bone.Direction.Yaw.ToString("0.00000") + " )";
                                        XmlElement ctr = xmlLMDoc.CreateElement("Center");
                                        ctr.InnerText = "( x = " + bone.Center.x.ToString("0.00000") + " y = " + bone.Center.y.ToString("0.00000") + " z = " + bone.Center.z.ToString("0.00000")
                                                              + " Pitch = " + bone.Center.Pitch.ToString("0.00000") + " Roll = " + bone.Center.Roll.ToString("0.00000") + " Yaw = " + bone.Center.Yaw.ToString("0.00000") + " )";
                                        XmlElement bbasis = xmlLMDoc.CreateElement("Basis");
                                        XmlElement bxb = xmlLMDoc.CreateElement("xBasis");
                                        bxb.InnerText = "( x = " + bone.Basis.xBasis.x.ToString("0.00000") + " y = " + bone.Basis.xBasis.y.ToString("0.00000") + " z = " + bone.Basis.xBasis.z.ToString("0.00000")
                                                       + " Pitch = " + bone.Basis.xBasis.Pitch.ToString("0.00000") + " Roll = " + bone.Basis.xBasis.Roll.ToString("0.00000") + " Yaw = " + bone.Basis.xBasis.Yaw.ToString("0.00000") + " )";
                                        bbasis.AppendChild(bxb);
                                        XmlElement byb = xmlLMDoc.CreateElement("yBasis");
                                        byb.InnerText = "( x = " + bone.Basis.yBasis.x.ToString("0.00000") + " y = " + bone.Basis.yBasis.y.ToString("0.00000") + " z = " + bone.Basis.yBasis.z.ToString("0.00000")
                                                              + " Pitch = " + bone.Basis.yBasis.Pitch.ToString("0.00000") + " Roll = " + bone.Basis.yBasis.Roll.ToString("0.00000") + " Yaw = " + bone.Basis.yBasis.Yaw.ToString("0.00000") + " )";
                                        bbasis.AppendChild(byb);
                                        XmlElement bzb = xmlLMDoc.CreateElement("zBasis");
                                        bzb.InnerText = "( x = " + bone.Basis.zBasis.x.ToString("0.00000") + " y = " + bone.Basis.zBasis.y.ToString("0.00000") + " z = " + bone.Basis.zBasis.z.ToString("0.00000")
                                                       + " Pitch = " + bone.Basis.zBasis.Pitch.ToString("0.00000") + " Roll = " + bone.Basis.zBasis.Roll.ToString("0.00000") + " Yaw = " + bone.Basis.zBasis.Yaw.ToString("0.00000") + " )";
                                        bbasis.AppendChild(bzb);

                                        // Each Bone lists PrevJoint, NextJoint, Direction, Center
                                        // and Basis in this fixed order, which any reader of the
                                        // file can rely on.
                                        bn.AppendChild(pj);
                                        bn.AppendChild(nj);
                                        bn.AppendChild(bd);
                                        bn.AppendChild(ctr);
                                        bn.AppendChild(bbasis);
                                        bones.AppendChild(bn);
                                    }
                                    fgr.AppendChild(bones);
                                    fgs.AppendChild(fgr);
                                }
                            }
                            hnd.AppendChild(fgs);
                            frm.AppendChild(hnd);
                        }
                    }
                    // The Frame is added only if the frame has any hand, valid or not, or any
                    // gesture. A frame whose hands are all invalid, or that has only gestures,
                    // still adds a Frame with just ID and Timestamp. With no hands and no
                    // gestures, the loaded document is dropped and the file is left as it was.
                    if (!frame.Hands.IsEmpty || !frame.Gestures().IsEmpty)
                    {
                        try
                        {
                            // DocumentElement is null when the loaded file has no root element, so
                            // this line throws and the inner catch stores the message.
                            xmlLMDoc.DocumentElement.AppendChild(frm);
                            // Saving is skipped when the path is empty. The appended Frame then
                            // lives only in memory until the next Load replaces the document.
                            if (!FrmMain.pathGestFileName.Equals(""))
                            {
                                // CreateText truncates the file, so the file holds the whole
                                // document rewritten each frame. If saving throws, the using
                                // block still closes the writer, but the file can be left cut
                                // short.
                                using (StreamWriter SW = File.CreateText(FrmMain.pathGestFileName))
                                {
                                    xmlLMDoc.Save(SW);
                                    SW.Flush();
                                    SW.Close();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures here go to leapState with the prefix "On frame", with no
                            // space, which differs from the outer "OnFrame " prefix. The text
                            // therefore shows which block failed.
                            leapState = "On frame" + ex.Message;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Catches anything thrown outside the inner try, including from Load and from
                // reading hand, finger or bone properties, so that frame writes nothing.
                leapState = "OnFrame " + e.Message;
            }
        }
    }
}
