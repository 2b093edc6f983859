// Stand-in for the touch console (Opencoding.Console.DebugConsole): nothing is drawn; what the
// console would show goes to the engine's log.
using UnityEngine;

namespace Opencoding.Console
{
    public static class DebugConsole
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
