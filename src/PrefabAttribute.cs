/*
 * Names the Resources prefab a Singleton creates its instance from, and whether that instance is
 * kept across scene loads.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class PrefabAttribute : Attribute
{
    private readonly string name;
    private readonly bool persistent;

    public PrefabAttribute(string name, bool persistent)
    {
        this.name = name;
        this.persistent = persistent;
    }

    public string Name
    {
        get { return this.name; }
    }

    public bool Persistent
    {
        get { return this.persistent; }
    }
}
