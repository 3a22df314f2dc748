/*
 * Turns the action components attached to trigger components into action scripts and registers
 * each with LModule under the trigger's type name. ApplyActionScript goes through each trigger in
 * CacheHelper.ComponentsCache that has no Function; InitActionScript goes through a trigger list
 * it is given. Both take the first work item attached to a trigger as its action, choose the
 * parameter entity and call SetActionScript. A trigger with nothing attached is registered with a
 * null script. Scripts are built by ScriptCreater inside SetActionScript.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Graph;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.Common;
using LModule = global::DIY.LModule;
namespace Evritra.Briratec.DIY
{
    public class DIYBusinessManager1 : IDIYBusiness
    {
        /// <summary>
        /// Library name passed with every script to LModule.SetActionScript.
        /// </summary>
        private static string _strActionLib = "Evritra.SlideBarNav";

        #region IDIYBusiness
        /// <summary>
        /// Applies the action script.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="scriptFilePath">The script file path.</param>
        public void ApplyActionScript(List<WorkItemValue> items, string scriptFilePath)
        {

            // Only trigger components without a Function are handled here.
            var triggerscomponents = from i in CacheHelper.ComponentsCache
                                     where i.Value.ElementType == ElementType.Trigger && i.Value.Function == null
                                     select i;
            foreach (var trigger in triggerscomponents)
            {
                // Matches by the trigger's component name; SingleOrDefault throws if more than one
                // entry has that name.
                var workItemValue = items.SingleOrDefault(i => i.ComponentName == trigger.Value.ComponentItem.ComponentName);
                if (workItemValue != null && workItemValue.WorkItemList.Count > 0)
                {
                    var action = CacheHelper.RetrieveComponent(workItemValue.WorkItemList[0].ComponentName);
                    SpreadUnitEntitiesBase entity = null;
                    // A scrollbar-click trigger driving a slide bar or scroll bar always gets a
                    // fixed "toRight" entity; every other case passes the first work item's own
                    // EntityData.
                    if (trigger.Value.ComponentType == ComponentType.TriggerClickScrollbar)
                    {
                        if (action.ComponentType == ComponentType.SlideBar || action.ComponentType == ComponentType.ScrollBar)
                        {
                            entity = new SpreadUnitEntitiesBase { EntityData = "toRight" };
                        }
                        else
                        {
                            entity = workItemValue.WorkItemList[0].EntityData;
                        }

                    }          
                    else
                    {
                        entity = workItemValue.WorkItemList[0].EntityData;
                    }
                    SetActionScript(action, trigger.Value.ComponentType.ToString(), entity);
                }
                else
                {
                    // With no attached action, the trigger is registered with a null script.
                    SetActionScript(null, trigger.Value.ComponentType.ToString(), null);
                }
                // Here the refresh runs once per trigger, while InitActionScript refreshes once
                // after all triggers.
                LModule.ActionRefresh();
            }
        }
        /// <summary>
        /// Sets the action script.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="triggerName">Name of the trigger.</param>
        /// <param name="parameter">The parameter.</param>
        /// <returns></returns>
        private bool SetActionScript(ComponentEntity action, string triggerName, SpreadUnitEntitiesBase parameter)
        {
            // A new ScriptCreater is made on each call.
            ScriptCreater creater = new ScriptCreater();
            
            string scriptContext = string.Empty;
            if(action != null)
            {
                scriptContext = creater.CreateScript(action, parameter, triggerName);
            }      
            // An empty script is sent as null, so LModule receives null both for a missing action
            // and for an empty result.
            if (string.IsNullOrEmpty(scriptContext))
            {
                scriptContext = null;
            }
            LModule.SetActionScript(triggerName, _strActionLib, scriptContext);
            // The result is always true, and neither caller reads it.
            return true;
        }
        /// <summary>
        /// Inits the action script.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="triggers">The triggers.</param>
        public void InitActionScript(List<WorkItemValue> items, List<ComponentEntity> triggers)
        {
            foreach (ComponentEntity trigger in triggers)
            {
                ComponentEntity action = null;
                SpreadUnitEntitiesBase entity = null;
                foreach (WorkItemValue workItemValue in items)
                {
                    // Here an entry is matched by the trigger's ComponentType name rather than by
                    // its component name, and the first match wins because of the break.
                    if (workItemValue.ComponentName == trigger.ComponentType.ToString() && workItemValue.WorkItemList.Count > 0)
                    {
                        action = CacheHelper.RetrieveComponent(workItemValue.WorkItemList[0].ComponentName);
                        if (trigger.ComponentType == ComponentType.TriggerClickScrollbar)
                        {
                            if (action.ComponentType == ComponentType.SlideBar || action.ComponentType == ComponentType.ScrollBar)
                            {
                                entity = new SpreadUnitEntitiesBase { EntityData = "toRight" };
                            }
                            else
                            {
                                entity = workItemValue.WorkItemList[0].EntityData;
                            }

                        }
                        else
                        {
                            entity = workItemValue.WorkItemList[0].EntityData;
                        }
                        break;
                    }
                }
                // Runs even when nothing matched, with action and entity still null, which leads
                // to a null script for that trigger.
                SetActionScript(action, trigger.ComponentType.ToString(), entity);
            }
            LModule.ActionRefresh();
        }
        #endregion IDIYBusiness
    }
}
