// Stand-in for the touch console's command system (Opencoding.CommandHandlerSystem): registers the
// [CommandHandler] methods of a type or object and runs a typed line, e.g. `add_coins 500`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using Opencoding.Console;
using UnityEngine;

namespace Opencoding.CommandHandlerSystem
{
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
        /// <summary>The command typed in the console; the method's name when not set.</summary>
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public static class CommandHandlers
    {
        private class Command
        {
            public string Name;
            public string Description;
            public MethodInfo Method;
            public object Target;
        }

        private static readonly Dictionary<string, Command> commands =
            new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Registers the static [CommandHandler] methods of the type.</summary>
        public static void RegisterCommandHandlers(Type type)
        {
            Register(type, null, BindingFlags.Static);
        }

        /// <summary>Registers the [CommandHandler] methods of the object's type, instance ones bound to it.</summary>
        public static void RegisterCommandHandlers(object target)
        {
            Register(target.GetType(), target, BindingFlags.Static | BindingFlags.Instance);
        }

        private static void Register(Type type, object target, BindingFlags kind)
        {
            foreach (var method in type.GetMethods(kind | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attribute = method.GetCustomAttribute<CommandHandlerAttribute>();
                if (attribute == null)
                {
                    continue;
                }

                var name = attribute.Name ?? method.Name;
                commands[name] = new Command
                {
                    Name = name,
                    Description = attribute.Description,
                    Method = method,
                    Target = method.IsStatic ? null : target
                };
            }
        }

        /// <summary>
        /// Runs a typed line: the command's name (any case) and its arguments, separated by spaces, with
        /// "double quotes" around an argument holding spaces. Missing trailing arguments take the
        /// parameters' defaults. `help` lists the commands. An unknown command, a bad or missing argument
        /// or a command that throws is told in the log and gives false.
        /// </summary>
        public static bool Execute(string line)
        {
            var words = Split(line);
            if (words.Count == 0)
            {
                return false;
            }

            Command command;
            if (!commands.TryGetValue(words[0], out command))
            {
                if (string.Equals(words[0], "help", StringComparison.OrdinalIgnoreCase))
                {
                    PrintHelp();
                    return true;
                }

                DebugConsole.Log("Unknown command '" + words[0] + "'. Type help for the list of commands.");
                return false;
            }

            var parameters = command.Method.GetParameters();
            if (words.Count - 1 > parameters.Length)
            {
                DebugConsole.Log("Too many arguments. Usage: " + Usage(command));
                return false;
            }

            var args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                var parameter = parameters[i];
                if (i + 1 < words.Count)
                {
                    if (!TryConvert(words[i + 1], parameter.ParameterType, out args[i]))
                    {
                        DebugConsole.Log("Bad argument '" + words[i + 1] + "' for " + parameter.Name + " (" +
                                         parameter.ParameterType.Name + "). Usage: " + Usage(command));
                        return false;
                    }
                }
                else if (parameter.HasDefaultValue)
                {
                    args[i] = parameter.DefaultValue;
                }
                else
                {
                    DebugConsole.Log("Missing argument " + parameter.Name + " (" + parameter.ParameterType.Name +
                                     "). Usage: " + Usage(command));
                    return false;
                }
            }

            try
            {
                command.Method.Invoke(command.Target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError("Command " + command.Name + " failed: " + e.InnerException);
                return false;
            }

            return true;
        }

        private static void PrintHelp()
        {
            var names = new List<string>(commands.Keys);
            names.Sort(StringComparer.OrdinalIgnoreCase);
            var text = new StringBuilder("Commands:");
            foreach (var name in names)
            {
                var command = commands[name];
                text.Append("\n  ").Append(Usage(command));
                if (!string.IsNullOrEmpty(command.Description))
                {
                    text.Append(" - ").Append(command.Description.Trim());
                }
            }

            DebugConsole.Log(text.ToString());
        }

        private static string Usage(Command command)
        {
            var text = new StringBuilder(command.Name);
            foreach (var parameter in command.Method.GetParameters())
            {
                text.Append(' ');
                if (parameter.HasDefaultValue)
                {
                    text.Append('[').Append(parameter.Name).Append('=')
                        .Append(Convert.ToString(parameter.DefaultValue, CultureInfo.InvariantCulture)).Append(']');
                }
                else
                {
                    text.Append('<').Append(parameter.Name).Append('>');
                }
            }

            return text.ToString();
        }

        private static bool TryConvert(string word, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = word;
                return true;
            }

            if (type == typeof(bool))
            {
                if (word == "1" || string.Equals(word, "true", StringComparison.OrdinalIgnoreCase))
                {
                    value = true;
                    return true;
                }

                if (word == "0" || string.Equals(word, "false", StringComparison.OrdinalIgnoreCase))
                {
                    value = false;
                    return true;
                }

                return false;
            }

            if (type.IsEnum)
            {
                return Enum.TryParse(type, word, true, out value);
            }

            try
            {
                value = Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool inWord = false;
            bool quoted = false;
            foreach (char c in line ?? "")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    inWord = true;
                }
                else if (!quoted && char.IsWhiteSpace(c))
                {
                    if (inWord)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                        inWord = false;
                    }
                }
                else
                {
                    word.Append(c);
                    inWord = true;
                }
            }

            if (inWord)
            {
                words.Add(word.ToString());
            }

            return words;
        }
    }
}
