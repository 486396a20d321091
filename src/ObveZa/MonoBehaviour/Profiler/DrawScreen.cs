/*
 * Internal delegate for a parameterless method that returns a string.
 */
namespace ObveZa.MonoBehaviour.Profiler {

    internal delegate string DrawScreen();
}
