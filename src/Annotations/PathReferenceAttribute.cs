using System;

namespace Symenex.EditingMistakes.Annotations
{
    /// <summary>
    /// Indicates that a parameter is a path to a file or a folder within a web project.
    /// Left unsealed, so that view-path attributes can inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
    }
}
