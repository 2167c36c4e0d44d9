// Stand-in for Rewired (input): the controllers. The keyboard reads the engine stand-in's key state; joysticks are
// simulated (ReInput.SimulateJoystick connects and disconnects one) and keep their vibration levels.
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
        readonly float[] motors = new float[2];

        internal Joystick(int id, string name) : base(id, name, ControllerType.Joystick) { }

        public bool supportsVibration { get { return true; } }
        public int vibrationMotorCount { get { return motors.Length; } }

        public void SetVibration(int motorIndex, float motorLevel)
        {
            if (motorIndex >= 0 && motorIndex < motors.Length) motors[motorIndex] = Mathf.Clamp01(motorLevel);
        }
        public float GetVibration(int motorIndex) { return motorIndex >= 0 && motorIndex < motors.Length ? motors[motorIndex] : 0f; }
        public void StopVibration() { Array.Clear(motors, 0, motors.Length); }

        // A simulated pad has no buttons or sticks of its own.
        public override bool GetAnyButton() { return false; }
        public float GetAxis(int axisIndex) { return 0f; }
    }

    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        public string name { get; private set; }
        public int controllerId { get; private set; }
        public ControllerType controllerType { get; private set; }

        internal ControllerStatusChangedEventArgs(Controller c)
        {
            name = c.name;
            controllerId = c.id;
            controllerType = c.type;
        }
    }
}
