// Stand-in for the Vuforia AR camera and its image-target tracking (not Vuforia itself). The
// cards on the table are remembered by target name: the example puts them in view and takes them
// away, and every target of that name follows, in this scene and in the ones loaded later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    /// <summary>The physical cards lying in front of the camera, by target name.</summary>
    public static class Table
    {
        internal static readonly Dictionary<string, Vector3> cards = new Dictionary<string, Vector3>();

        /// <summary>A card lies in view at that point (camera space: x right, y up, z forward).</summary>
        public static void Put(string target, Vector3 position)
        {
            cards[target] = position;
            Follow(target);
        }

        public static void Take(string target)
        {
            cards.Remove(target);
            Follow(target);
        }

        public static void Clear()
        {
            cards.Clear();
        }

        private static void Follow(string target)
        {
            foreach (TrackableBehaviour tb in UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>())
                if (tb.name == target) tb.Follow();
        }
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NO_POSE, TRACKED, EXTENDED_TRACKED }

        private bool followed;

        public Status CurrentStatus { get; private set; }

        void Update()
        {
            Follow();
        }

        /// <summary>Takes the card's position and status; on a change of status it shows or hides
        /// the renderers and colliders under the target, as the default handler does.</summary>
        internal void Follow()
        {
            bool seen = Table.cards.TryGetValue(name, out Vector3 position);
            if (seen)
            {
                Camera cam = Camera.main;
                transform.position = cam ? cam.transform.position + cam.transform.rotation * position : position;
            }
            Status status = seen ? Status.TRACKED : Status.NO_POSE;
            if (status == CurrentStatus && followed) return;
            CurrentStatus = status;
            followed = true;
            foreach (Renderer r in GetComponentsInChildren<Renderer>(true)) r.enabled = seen;
            foreach (Collider c in GetComponentsInChildren<Collider>(true)) c.enabled = seen;
        }
    }

    public class VuforiaARController
    {
        private readonly List<Action<bool>> onPause = new List<Action<bool>>();

        public static VuforiaARController Instance { get; private set; } = new VuforiaARController();

        /// <summary>The AR camera starts with the first frame of its scene, which is when the
        /// scripts' Start registers this: the callback is called at once.</summary>
        public void RegisterVuforiaStartedCallback(Action callback)
        {
            callback();
        }

        public void RegisterOnPauseCallback(Action<bool> callback)
        {
            onPause.Add(callback);
        }

        /// <summary>The application is paused or resumed. Callbacks of destroyed scripts are dropped.</summary>
        public void SetPaused(bool paused)
        {
            onPause.RemoveAll(c => c.Target is UnityEngine.Object o && !o);
            foreach (Action<bool> callback in onPause.ToArray()) callback(paused);
        }

        public static void Reset()
        {
            Instance = new VuforiaARController();
            Table.Clear();
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public FocusMode Mode { get; private set; }

        public bool SetFocusMode(FocusMode mode)
        {
            Mode = mode;
            Debug.Log("Focus mode: " + mode);
            return true;
        }
    }
}
