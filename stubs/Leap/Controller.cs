// A stand-in for the Leap Motion SDK and device: where the real controller streams frames from
// the device, this one reads them from the text file named by the environment variable
// LEAP_FRAMES, one frame a line (see Frame and Hand for the format).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Leap
{
    /// <summary>
    /// Receives the controller's callbacks; OnConnect, OnDisconnect and OnFrame come on the
    /// controller's own thread.
    /// </summary>
    public class Listener
    {
        public virtual void OnInit(Controller controller)
        {
        }

        public virtual void OnConnect(Controller controller)
        {
        }

        public virtual void OnDisconnect(Controller controller)
        {
        }

        public virtual void OnExit(Controller controller)
        {
        }

        public virtual void OnFrame(Controller controller)
        {
        }
    }

    /// <summary>
    /// Plays the lines of the frames file in turn, one frame about every 50 ms, over and over.
    /// While the file can't be read (unset, missing or removed) the device counts as
    /// disconnected, and the controller looks again a little later.
    /// </summary>
    public class Controller : IDisposable
    {
        private readonly List<Listener> listeners = new List<Listener>();
        private Thread thread;
        private volatile bool running;
        private volatile Frame latest = new Frame();

        /// <summary>
        /// The latest frame; an invalid, empty one before the first.
        /// </summary>
        public Frame Frame()
        {
            return latest;
        }

        /// <summary>
        /// Calls OnInit, then starts the controller's thread if it is not running yet.
        /// </summary>
        public bool AddListener(Listener listener)
        {
            lock (listeners)
            {
                listeners.Add(listener);
            }
            listener.OnInit(this);
            if (thread == null)
            {
                running = true;
                thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Start();
            }
            return true;
        }

        /// <summary>
        /// Stops the thread when the last listener goes, then calls OnExit.
        /// </summary>
        public bool RemoveListener(Listener listener)
        {
            lock (listeners)
            {
                if (!listeners.Remove(listener))
                {
                    return false;
                }
                running = listeners.Count > 0;
            }
            if (!running && thread != null)
            {
                thread.Join();
                thread = null;
            }
            listener.OnExit(this);
            return true;
        }

        public void Dispose()
        {
            foreach (Listener listener in Snapshot())
            {
                RemoveListener(listener);
            }
        }

        private Listener[] Snapshot()
        {
            lock (listeners)
            {
                return listeners.ToArray();
            }
        }

        private void Run()
        {
            bool connected = false;
            long id = 0;
            while (running)
            {
                string[] lines = null;
                try
                {
                    lines = File.ReadAllLines(Environment.GetEnvironmentVariable("LEAP_FRAMES"));
                }
                catch (Exception)
                {
                    // Unset, missing or unreadable: the device is away.
                }
                foreach (Listener listener in Snapshot())
                {
                    if (lines == null && connected)
                    {
                        listener.OnDisconnect(this);
                    }
                    else if (lines != null && !connected)
                    {
                        listener.OnConnect(this);
                    }
                }
                connected = lines != null;
                if (connected && lines.Length > 0)
                {
                    id++;
                    latest = new Frame(id, lines[(int)((id - 1) % lines.Length)], latest);
                    foreach (Listener listener in Snapshot())
                    {
                        listener.OnFrame(this);
                    }
                }
                Thread.Sleep(50);
            }
        }
    }
}
