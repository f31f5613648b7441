// Stand-in for the CSharpOptParse library, written from the project's callers.
using System;

namespace CommandLine.OptParse
{
    /// <summary>
    /// How an option takes its value: Flag sets a bool member true; MultValue adds each value
    /// to a StringCollection member.
    /// </summary>
    public enum OptValType
    {
        Flag,
        MultValue
    }

    /// <summary>The style option names are written in by <see cref="UsageBuilder"/>.</summary>
    public enum OptStyle
    {
        Unix
    }

    /// <summary>Marks a field or property as a command line option.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OptDefAttribute : Attribute
    {
        public OptDefAttribute(OptValType valueType)
        {
            OptValType = valueType;
        }

        public OptValType OptValType { get; }

        /// <summary>The type of each value; kept for the callers, not used in parsing.</summary>
        public Type ValueType { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class ShortOptionNameAttribute : Attribute
    {
        public ShortOptionNameAttribute(char name)
        {
            Name = name;
        }

        public char Name { get; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class LongOptionNameAttribute : Attribute
    {
        public LongOptionNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>When true, the member's name in lower case is also a long option name.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class UseNameAsLongOptionAttribute : Attribute
    {
        public UseNameAsLongOptionAttribute(bool useName)
        {
            UseName = useName;
        }

        public bool UseName { get; }
    }
}
