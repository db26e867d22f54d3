// Stand-in for NaughtyAttributes (NaughtyAttributes): inspector attributes, with no effect at run
// time.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ShowNativePropertyAttribute : Attribute
    {
    }
}
