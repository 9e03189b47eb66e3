using System;

/// <summary>
/// Names the child element that UIBase binds to the field.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class UIItemAttribute : Attribute
{
    public string Name { get; private set; }
    public UIItemAttribute(string name)
    {
        Name = name;
    }
}
