using System;

namespace Symenex.EditingMistakes.Annotations
{
    /// <summary>
    /// Should be used on attributes: symbols marked with such an attribute are considered used,
    /// as if they were marked with <see cref="UsedImplicitlyAttribute"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class MeansImplicitUseAttribute : Attribute
    {
    }
}
