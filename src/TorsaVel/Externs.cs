using System.Runtime.InteropServices;

namespace TorsaVel
{
    /// <summary>
    /// Calls into the C runtime.
    /// </summary>
    public static class Externs
    {
        /// <summary>
        /// The default floating-point control word: round to nearest, 53-bit precision, every
        /// exception masked (_RC_NEAR | _PC_53 | _EM_INVALID | _EM_ZERODIVIDE | _EM_OVERFLOW |
        /// _EM_UNDERFLOW | _EM_INEXACT | _EM_DENORMAL).
        /// </summary>
        public const uint _CW_DEFAULT = 0x0009001F;

        /// <summary>
        /// Sets the bits of the floating-point control word that mask selects to those of
        /// newControl and returns the control word that results.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint _controlfp(uint newControl, uint mask);
    }
}
