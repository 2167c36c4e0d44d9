// Stand-in for Opencoding's debug console (the command handler system): RegisterCommandHandlers collects an object's
// methods marked [CommandHandler] (instance and static, any visibility) as console commands named after the method.
// The console's own part, typing a command, is Opencoding.Console.DebugConsole.RunCommand.
using System;
using System.Collections.Generic;
using System.Linq;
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
            public string description;
            public MethodInfo method;
            public object target;
        }

        static readonly List<Command> commands = new List<Command>();

        public static void RegisterCommandHandlers(object obj)
        {
            if (obj != null) Register(obj.GetType(), obj);
        }

        internal static void Register(Type type, object target)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
                {
                    var attr = m.GetCustomAttribute<CommandHandlerAttribute>();
                    if (attr == null || (!m.IsStatic && target == null)) continue;
                    commands.RemoveAll(c => string.Equals(c.name, m.Name, StringComparison.OrdinalIgnoreCase));
                    commands.Add(new Command { name = m.Name, description = attr.Description, method = m, target = m.IsStatic ? null : target });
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
    // The console's built-in commands.
    public static class BuiltInCommandHandlers
    {
        [Opencoding.CommandHandlerSystem.CommandHandler(Description = "Lists the commands")]
        static void Help()
        {
            foreach (var c in Opencoding.CommandHandlerSystem.CommandHandlers.All.OrderBy(c => c.name))
            {
                var args = string.Join(" ", c.method.GetParameters().Select(p => "<" + p.Name + ">"));
                UnityEngine.Debug.Log(c.name + (args.Length > 0 ? " " + args : "") + (string.IsNullOrEmpty(c.description) ? "" : " - " + c.description));
            }
        }
    }
}
