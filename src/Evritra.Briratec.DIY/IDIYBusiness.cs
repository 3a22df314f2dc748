using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Turns the work items of a project into the action script.
    /// </summary>
    public interface IDIYBusiness
    {
        void ApplyActionScript(List<WorkItemValue> items, string scriptFilePath);
    }
}
