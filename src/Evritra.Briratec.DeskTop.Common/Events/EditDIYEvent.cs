using Evritra.Briratec.Entity;
using Microsoft.Practices.Composite.Events;

namespace Evritra.Briratec.DeskTop.Common.Events
{
    /// <summary>
    /// Asks the DIY module to open a software project for editing.
    /// </summary>
    public class EditDIYEvent : CompositePresentationEvent<DownloadedSoftware>
    {
    }
}
