using System;
using System.Reflection;

/// <summary>
/// Reflection helpers for code that knows a member or type only by name.
/// </summary>
public static class TypeHelper
{
    /// <summary>
    /// The value of the named public instance property, or null when the type has no such property.
    /// </summary>
    public static object GetProperty(object obj, string name)
    {
        PropertyInfo property = obj.GetType().GetProperty(name);

        return property == null ? null : property.GetValue(obj, null);
    }

    /// <summary>
    /// A new instance of the named type from the given assembly, or from the game's own assembly when
    /// asm is null. Returns null for an unknown name.
    /// </summary>
    public static object CreateInstance(Assembly asm, string typeName)
    {
        Type type = (asm ?? typeof(TypeHelper).Assembly).GetType(typeName);

        return type == null ? null : Activator.CreateInstance(type);
    }
}
