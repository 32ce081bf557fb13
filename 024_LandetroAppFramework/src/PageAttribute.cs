using System;

namespace LandetroAppFramework
{
    /// <summary>
    /// Marks a PageControl class as a page of the application; the framework finds the marked
    /// classes in the plug-in assemblies and gives them their ids, captions and places in the
    /// navigation tree.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class PageAttribute : Attribute
    {
    }
}
