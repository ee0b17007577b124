// A stand-in for the Leap Motion SDK and device: a frame and the lists it hands out.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Leap
{
    /// <summary>
    /// One line of the frames file. The hands in a line are separated by ';'; a line with no
    /// hands is a frame with no hands.
    /// </summary>
    public class Frame
    {
        /// <summary>
        /// The invalid, empty frame that stands before the first.
        /// </summary>
        public Frame()
        {
            Hands = new HandList();
            Fingers = new FingerList();
        }

        /// <summary>
        /// The frame of one line; the previous frame gives the hands' velocities.
        /// </summary>
        public Frame(long id, string line, Frame previous) : this()
        {
            Id = id;
            Timestamp = DateTime.UtcNow.Ticks / 10;
            IsValid = true;
            foreach (string text in line.Split(';'))
            {
                if (text.Trim() != "")
                {
                    Hand hand = new Hand(text, previous);
                    Hands.Add(hand);
                    foreach (Finger finger in hand.Fingers)
                    {
                        Fingers.Add(finger);
                    }
                }
            }
        }

        public long Id { get; }

        /// <summary>
        /// Microseconds.
        /// </summary>
        public long Timestamp { get; }

        public bool IsValid { get; }

        public HandList Hands { get; }

        /// <summary>
        /// The fingers of all the frame's hands.
        /// </summary>
        public FingerList Fingers { get; }

        /// <summary>
        /// Always empty: the stand-in makes no gestures.
        /// </summary>
        public GestureList Gestures()
        {
            return new GestureList();
        }
    }

    public class LeapList<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsEmpty
        {
            get { return items.Count == 0; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        internal void Add(T item)
        {
            items.Add(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class HandList : LeapList<Hand>
    {
    }

    public class FingerList : LeapList<Finger>
    {
    }

    public class GestureList : LeapList<Gesture>
    {
    }

    public class Gesture
    {
    }
}
