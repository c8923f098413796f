/*
 * Field attribute that pairs a type with a string key. Both are fixed at construction and only
 * read back through the two getters.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class PacketAttribute : Attribute
{
    readonly string httpKey;
    readonly Type classType;

    public PacketAttribute(Type t, string key)
    {
        classType = t;
        httpKey = key;
    }

    public Type GetClassType()
    {
        return classType;
    }

    public string GetHttpKey()
    {
        return httpKey;
    }
}
