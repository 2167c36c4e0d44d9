// Stand-in for Opencoding's debug console: the console's part, a typed command line. RunCommand runs the registered
// [CommandHandler] method named by the first word (case-insensitive), its arguments converted to the parameter types
// (numbers in the invariant culture, enums by name, "quoted words" as one argument). The built-in "Help" lists the
// commands.
// Stand-in only: DebugConsole.RunCommand(string line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Opencoding.CommandHandlerSystem;

namespace Opencoding.Console
{
    public static class DebugConsole
    {
        static bool builtInsRegistered;

        // True when a command ran; what went wrong is logged.
        public static bool RunCommand(string line)
        {
            if (!builtInsRegistered)
            {
                builtInsRegistered = true;
                Opencoding.CommandHandlerSystem.CommandHandlers.Register(typeof(Opencoding.CommandHandlers.BuiltInCommandHandlers), null);
            }
            var words = Split(line ?? "");
            if (words.Count == 0) return false;
            var command = Opencoding.CommandHandlerSystem.CommandHandlers.All
                .FirstOrDefault(c => string.Equals(c.name, words[0], StringComparison.OrdinalIgnoreCase));
            if (command == null)
            {
                UnityEngine.Debug.LogWarning("No command named " + words[0]);
                return false;
            }
            var parameters = command.method.GetParameters();
            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i + 1 >= words.Count)
                {
                    if (!parameters[i].HasDefaultValue)
                    {
                        UnityEngine.Debug.LogWarning(command.name + " needs " + parameters.Length + " argument(s)");
                        return false;
                    }
                    args[i] = parameters[i].DefaultValue;
                    continue;
                }
                try { args[i] = Convert(words[i + 1], parameters[i].ParameterType); }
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

        static object Convert(string word, Type type)
        {
            if (type == typeof(string)) return word;
            if (type.IsEnum) return Enum.Parse(type, word, true);
            if (type == typeof(bool))
            {
                if (word == "1") return true;
                if (word == "0") return false;
                return bool.Parse(word);
            }
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        static List<string> Split(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char ch in line)
            {
                if (ch == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (any) words.Add(current.ToString());
                    current.Clear();
                    any = false;
                    continue;
                }
                current.Append(ch);
                any = true;
            }
            if (any) words.Add(current.ToString());
            return words;
        }
    }
}
