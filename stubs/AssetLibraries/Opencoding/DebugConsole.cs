// Stand-in for Opencoding's debug console: the console's part, a typed command line. RunCommand runs the registered
// [CommandHandler] method named by the first word (case-insensitive), its arguments converted to the parameter types
// (numbers in the invariant culture).
// Stand-in only: DebugConsole.RunCommand(string line).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Opencoding.Console
{
    public static class DebugConsole
    {
        // True when a command ran; what went wrong is logged.
        public static bool RunCommand(string line)
        {
            var words = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return false;
            var command = Opencoding.CommandHandlerSystem.CommandHandlers.All
                .FirstOrDefault(c => string.Equals(c.name, words[0], StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                UnityEngine.Debug.LogWarning("No command named " + words[0]);
                return false;
            }
            var parameters = command.method.GetParameters();
            if (words.Length - 1 < parameters.Length)
            {
                UnityEngine.Debug.LogWarning(command.name + " needs " + parameters.Length + " argument(s)");
                return false;
            }
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                try { args[i] = Convert.ChangeType(words[i + 1], parameters[i].ParameterType, CultureInfo.InvariantCulture); }
                catch (Exception)
                {
                    UnityEngine.Debug.LogWarning(command.name + ": \"" + words[i + 1] + "\" is not a " + parameters[i].ParameterType.Name);
                    return false;
                }
            }
            UnityEngine.Debug.Log("> " + line);
            try { command.method.Invoke(command.target, args); }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogException(e.InnerException ?? e);
                return false;
            }
            return true;
        }
    }
}
