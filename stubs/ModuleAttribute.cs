// Stands in for Prism 2 (Composite Application Library), Microsoft.Practices.Composite.Modularity.ModuleAttribute,
// which is not served: it names a module class for the shell's module catalogue.
using System;

namespace Microsoft.Practices.Composite.Modularity
{
    /// <summary>
    /// Names a module and tells whether the shell loads it only when asked for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ModuleAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the module is loaded on demand.
        /// </summary>
        public bool OnDemand { get; set; }
    }
}
