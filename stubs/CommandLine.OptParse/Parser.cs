// Stand-in for the CSharpOptParse library, written from the project's callers.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace CommandLine.OptParse
{
    /// <summary>Thrown by <see cref="Parser.Parse"/> for a bad command line.</summary>
    public class ParseException : Exception
    {
        public ParseException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Parses a command line into the public fields and properties of an object that carry an
    /// <see cref="OptDefAttribute"/>. A MultValue option takes every following word up to the next
    /// option, so "-f a b -w c" and "-f a -f b" both work.
    /// </summary>
    public class Parser
    {
        private readonly object target;

        public Parser(object target)
        {
            this.target = target;
            var members = target.GetType().GetFields().Cast<MemberInfo>()
                .Concat(target.GetType().GetProperties());
            foreach (var member in members)
            {
                var def = member.GetCustomAttribute<OptDefAttribute>();
                if (def != null)
                {
                    Options.Add(new Option(member, def.OptValType));
                }
            }
        }

        internal List<Option> Options { get; } = new List<Option>();

        /// <summary>Sets the target's members from the arguments; throws ParseException.</summary>
        public void Parse(string[] args)
        {
            Option current = null;
            string currentArg = null;
            int taken = 0;
            foreach (string arg in args)
            {
                if (arg.Length > 1 && arg[0] == '-')
                {
                    CheckHasValue(current, currentArg, taken);
                    current = Find(arg);
                    currentArg = arg;
                    taken = 0;
                    if (current.ValType == OptValType.Flag)
                    {
                        current.SetValue(target, true);
                        current = null;
                    }
                }
                else if (current != null)
                {
                    ((StringCollection)current.GetValue(target)).Add(arg);
                    taken++;
                }
                else
                {
                    throw new ParseException("Unexpected argument '" + arg + "'.");
                }
            }
            CheckHasValue(current, currentArg, taken);
        }

        private static void CheckHasValue(Option option, string arg, int taken)
        {
            if (option != null && taken == 0)
            {
                throw new ParseException("Option '" + arg + "' needs a value.");
            }
        }

        private Option Find(string arg)
        {
            Option option = null;
            if (arg.StartsWith("--"))
            {
                option = Options.FirstOrDefault(o => o.LongNames.Contains(arg.Substring(2)));
            }
            else if (arg.Length == 2)
            {
                option = Options.FirstOrDefault(o => o.ShortName == arg[1]);
            }
            if (option == null)
            {
                throw new ParseException("Unknown option '" + arg + "'.");
            }
            return option;
        }

        /// <summary>One option: its member, names and usage text.</summary>
        internal class Option
        {
            public Option(MemberInfo member, OptValType valType)
            {
                Member = member;
                ValType = valType;
                ShortName = member.GetCustomAttribute<ShortOptionNameAttribute>()?.Name;
                var longName = member.GetCustomAttribute<LongOptionNameAttribute>();
                if (longName != null)
                {
                    LongNames.Add(longName.Name);
                }
                var useName = member.GetCustomAttribute<UseNameAsLongOptionAttribute>();
                if (useName != null && useName.UseName)
                {
                    LongNames.Add(member.Name.ToLowerInvariant());
                }
                Description = member.GetCustomAttribute<DescriptionAttribute>()?.Description;
                Category = member.GetCustomAttribute<CategoryAttribute>()?.Category;
            }

            public MemberInfo Member { get; }
            public OptValType ValType { get; }
            public char? ShortName { get; }
            public List<string> LongNames { get; } = new List<string>();
            public string Description { get; }
            public string Category { get; }

            public object GetValue(object target)
            {
                var field = Member as FieldInfo;
                return field != null ? field.GetValue(target) : ((PropertyInfo)Member).GetValue(target);
            }

            public void SetValue(object target, object value)
            {
                var field = Member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(target, value);
                }
                else
                {
                    ((PropertyInfo)Member).SetValue(target, value);
                }
            }
        }
    }
}
