// A stand-in for the Leap Motion SDK and device: a hand, its arm, fingers and bones, all
// derived in a fixed way from the hand's text in a line of the frames file.
using System;
using System.Globalization;

namespace Leap
{
    /// <summary>
    /// A hand's text is "id side x y z grab pinch [mark]": side is L or R, x y z is the palm's
    /// position in millimetres, grab and pinch are strengths from 0 to 1, and any eighth word,
    /// such as "invalid", makes the hand and its fingers invalid. The palm faces down and the
    /// hand points away from the user (-z); the fingers bend down as the grab closes.
    /// </summary>
    public class Hand
    {
        public Hand(string text, Frame previous)
        {
            string[] words = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Id = int.Parse(words[0]);
            IsLeft = words[1] == "L";
            PalmPosition = new Vector(Number(words[2]), Number(words[3]), Number(words[4]));
            GrabStrength = Number(words[5]);
            PinchStrength = Number(words[6]);
            IsValid = words.Length < 8;
            PalmWidth = 85;
            foreach (Hand before in previous.Hands)
            {
                if (before.Id == Id)
                {
                    // Frames come about every 50 ms.
                    PalmVelocity = (PalmPosition - before.PalmPosition) * 20;
                }
            }
            PalmNormal = new Vector(0, -1, 0);
            Direction = new Vector(0, 0, -1);
            Basis = new Matrix(new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1));
            Arm = new Arm(PalmPosition);
            Fingers = new FingerList();
            for (int type = 0; type < 5; type++)
            {
                Fingers.Add(new Finger(this, type));
            }
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        public int Id { get; }
        public bool IsValid { get; }
        public bool IsLeft { get; }
        public float GrabStrength { get; }
        public float PinchStrength { get; }
        public float PalmWidth { get; }
        public Vector PalmPosition { get; }
        public Vector PalmVelocity { get; }
        public Vector PalmNormal { get; }
        public Vector Direction { get; }
        public Matrix Basis { get; }
        public Arm Arm { get; }
        public FingerList Fingers { get; }
    }

    /// <summary>
    /// The forearm, reaching back and down from the wrist behind the palm.
    /// </summary>
    public class Arm
    {
        public Arm(Vector palmPosition)
        {
            WristPosition = palmPosition + new Vector(0, 0, 60);
            ElbowPosition = WristPosition + new Vector(0, -50, 250);
            Direction = (WristPosition - ElbowPosition).Normalized;
        }

        public Vector Direction { get; }
        public Vector WristPosition { get; }
        public Vector ElbowPosition { get; }
    }

    public class Pointable
    {
        public int Id { get; protected set; }
        public bool IsValid { get; protected set; }
    }

    /// <summary>
    /// A finger: a metacarpal along the hand from behind the palm, then three bones of equal
    /// length in the finger's direction.
    /// </summary>
    public class Finger : Pointable
    {
        public enum FingerType
        {
            Thumb,
            Index,
            Middle,
            Ring,
            Pinky
        }

        private static readonly float[] boneLengths = { 30, 25, 28, 26, 20 };
        private readonly Bone[] bones = new Bone[4];

        public Finger(Hand hand, int type)
        {
            Id = hand.Id * 10 + type;
            IsValid = hand.IsValid;
            Type = (FingerType)type;
            Width = 18 - type;
            Length = 3 * boneLengths[type];
            TipVelocity = hand.PalmVelocity;
            Direction = new Vector(0, -hand.GrabStrength, hand.GrabStrength - 1).Normalized;
            // The thumb is on the inner side: -x for a right hand, +x for a left one.
            Vector joint = hand.PalmPosition + new Vector((type - 2) * (hand.IsLeft ? -20 : 20), 0, 40);
            for (int bone = 0; bone < 4; bone++)
            {
                Vector next = joint + (bone == 0 ? hand.Direction * 80 : Direction * boneLengths[type]);
                bones[bone] = new Bone(joint, next, Width, hand.Basis);
                joint = next;
            }
            TipPosition = joint;
        }

        public FingerType Type { get; }
        public float Length { get; }
        public float Width { get; }
        public Vector TipPosition { get; }
        public Vector TipVelocity { get; }
        public Vector Direction { get; }

        public Bone Bone(Bone.BoneType boneType)
        {
            return bones[(int)boneType];
        }
    }

    public class Bone
    {
        public enum BoneType
        {
            Metacarpal,
            Proximal,
            Intermediate,
            Distal
        }

        public Bone(Vector prevJoint, Vector nextJoint, float width, Matrix basis)
        {
            PrevJoint = prevJoint;
            NextJoint = nextJoint;
            Width = width;
            Basis = basis;
            Length = (nextJoint - prevJoint).Magnitude;
            Direction = (nextJoint - prevJoint).Normalized;
            Center = (prevJoint + nextJoint) * 0.5f;
        }

        public float Length { get; }
        public float Width { get; }
        public Vector PrevJoint { get; }
        public Vector NextJoint { get; }
        public Vector Direction { get; }
        public Vector Center { get; }
        public Matrix Basis { get; }
    }
}
