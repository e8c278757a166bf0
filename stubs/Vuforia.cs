// Stand-in for the AR camera device (Vuforia.CameraDevice): not the device; it prints the state it is
// set to.
using System;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_TRIGGERAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public bool SetFlashTorchMode(bool on)
        {
            Console.WriteLine("[camera] torch " + (on ? "on" : "off"));
            return true;
        }
        public bool SetFocusMode(FocusMode mode)
        {
            Console.WriteLine("[camera] focus " + mode);
            return true;
        }
    }
}
