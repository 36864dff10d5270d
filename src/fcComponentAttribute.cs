using System;

/// <summary>
/// Marks a component class of the project ([fcComponent]); it carries no data.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class fcComponentAttribute : Attribute
{
}
