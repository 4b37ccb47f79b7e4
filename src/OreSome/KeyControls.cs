/*
 * Default keyboard binding for each action, stored as XNA Keys values in public static fields.
 */
using Microsoft.Xna.Framework.Input;

namespace OreSome
{
    /// <summary>
    /// The fields are writable, so assigning one rebinds that action for all code reading it.
    /// </summary>
    public static class KeyControls

    {
        public static Keys forwardThrust = Keys.W;
        public static Keys backwardThrust = Keys.S;
        public static Keys turnLeft = Keys.A;
        public static Keys turnRight = Keys.D;
        public static Keys leftThrust = Keys.Q;
        public static Keys rightThrust = Keys.E;
        public static Keys ability = Keys.LeftControl;
        public static Keys stop = Keys.Space;
        public static Keys research = Keys.R;
        public static Keys controlMode = Keys.T;
        public static Keys journal = Keys.Tab;
        public static Keys map = Keys.M;
    }
}
