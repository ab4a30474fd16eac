// Stand-in for the Rewired input library (namespace Rewired): the controller list the game reads
// (ReInput.controllers) and joystick rumble. Joysticks are the ones the Unity stand-in's
// Input.GetJoystickNames reports.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Joystick
    {
        readonly Dictionary<int, (float level, float until)> mMotors = new Dictionary<int, (float, float)>();
        public string name { get; }
        public Joystick(string name) { this.name = name; }

        // Sets one motor's level, which stops after a positive duration; the stand-in has no pad
        // to rumble and keeps the level.
        public void SetVibration(int motorIndex, float motorLevel, float duration) =>
            mMotors[motorIndex] = (motorLevel, duration > 0 ? Time.unscaledTime + duration : float.MaxValue);
        public float GetVibration(int motorIndex) =>
            mMotors.TryGetValue(motorIndex, out var motor) && Time.unscaledTime < motor.until ? motor.level : 0f;
    }

    public class ControllerHelper
    {
        readonly List<Joystick> mJoysticks = new List<Joystick>();

        public event System.Action<Joystick> lastActiveControllerChanged;

        // Matches the list to the joysticks Input reports, keeping objects for pads still present.
        List<Joystick> Refresh()
        {
            string[] names = Input.GetJoystickNames();
            mJoysticks.RemoveAll(j => System.Array.IndexOf(names, j.name) < 0);
            foreach (string n in names) if (!mJoysticks.Exists(j => j.name == n)) mJoysticks.Add(new Joystick(n));
            return mJoysticks;
        }

        public int joystickCount => Refresh().Count;
        public Joystick[] GetJoysticks() => Refresh().ToArray();
        public void ClearLastActiveControllerChangedDelegates() => lastActiveControllerChanged = null;
    }

    public static class ReInput
    {
        public static ControllerHelper controllers { get; } = new ControllerHelper();
    }
}
