using Evritra.Briratec.Entity.Enums;
using Microsoft.Practices.Composite.Events;

namespace Evritra.Briratec.DeskTop.Common.Events
{
    /// <summary>
    /// Tells the modules which mode the desktop application switches to.
    /// </summary>
    public class SwitchModuleEvent : CompositePresentationEvent<CurrentApplicationMode>
    {
    }
}
