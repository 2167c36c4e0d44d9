// Stand-in for Rewired (input): the controllers. The keyboard reads the engine stand-in's key state; joysticks are
// simulated (ReInput.SimulateJoystick connects and disconnects one).
using System;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Joystick = 2 }

    public enum UpdateLoopType { Update = 0 }

    public abstract class Controller
    {
        public int id { get; private set; }
        public string name { get; private set; }
        public ControllerType type { get; private set; }
        public bool isConnected { get; internal set; }

        protected Controller(int id, string name, ControllerType type)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            isConnected = true;
        }

        public abstract bool GetAnyButton();
    }

    public sealed class Keyboard : Controller
    {
        static readonly KeyCode[] keys = Array.FindAll((KeyCode[])Enum.GetValues(typeof(KeyCode)), k => k != KeyCode.None && k < KeyCode.Mouse0);

        internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard) { }

        internal static KeyCode[] Keys { get { return keys; } }

        public override bool GetAnyButton()
        {
            foreach (var k in keys)
                if (UnityEngine.Input.GetKey(k)) return true;
            return false;
        }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick) { }

        // Two motors; a simulated pad does not shake, it keeps each motor's level.
        readonly float[] motorLevels = new float[2];
        public bool supportsVibration { get { return true; } }
        public int vibrationMotorCount { get { return motorLevels.Length; } }
        public void SetVibration(int motorIndex, float motorLevel) { motorLevels[motorIndex] = motorLevel; }
        public void StopVibration() { motorLevels[0] = motorLevels[1] = 0f; }

        // A simulated pad has no buttons or sticks of its own.
        public override bool GetAnyButton() { return false; }
        public float GetAxis(int axisIndex) { return 0f; }
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs { }
}
