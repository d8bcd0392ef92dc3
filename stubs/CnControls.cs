// Stand-in for the CN Controls plug-in: the joystick axes, which the host sets.
using System.Collections.Generic;

namespace CnControls {
    public static class CnInputManager {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name) {
            return axes.TryGetValue(name, out float value) ? value : 0;
        }
    }
}
