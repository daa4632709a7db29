// Stand-in for Panuon.UI.Silver's data-grid column attributes (not served by NuGet here).
using System;

namespace Panuon.UI.Silver.Core
{
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreColumnAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class ReadOnlyColumnAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnWidthAttribute : Attribute
    {
        public ColumnWidthAttribute(string width) { Width = width; }

        public string Width { get; }
    }
}
