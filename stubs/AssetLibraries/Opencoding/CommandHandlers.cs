// Stand-in for Opencoding's debug console (the command handler system): RegisterCommandHandlers collects an object's
// methods marked [CommandHandler] (instance and static, any visibility) as console commands named after the method.
// The console's own part, typing a command, is Opencoding.Console.DebugConsole.RunCommand.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
        public string Description { get; set; }
    }

    public static class CommandHandlers
    {
        internal sealed class Command
        {
            public string name;
            public MethodInfo method;
            public object target;
        }

        static readonly List<Command> commands = new List<Command>();

        public static void RegisterCommandHandlers(object obj)
        {
            if (obj == null) return;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    if (m.GetCustomAttribute<CommandHandlerAttribute>() == null) continue;
                    commands.RemoveAll(c => string.Equals(c.name, m.Name, StringComparison.OrdinalIgnoreCase));
                    commands.Add(new Command { name = m.Name, method = m, target = m.IsStatic ? null : obj });
                }
        }

        // The live commands: those of a destroyed engine object are dropped.
        internal static IList<Command> All
        {
            get
            {
                commands.RemoveAll(c => c.target is UnityEngine.Object o && o == null);
                return commands.ToArray();
            }
        }
    }
}

namespace Opencoding.CommandHandlers
{
    // The console's built-in commands' namespace: the game imports it (MMVeraDCControl, MMVeraShipsControl) and uses
    // nothing in it.
    public static class BuiltInCommandHandlers
    {
    }
}
