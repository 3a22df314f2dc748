/*
 * Turns a list of WorkItemValue trees, each a trigger component with nested actions, into an XML
 * script and saves it to the given path. ApplyActionScript builds a def_script root holding
 * references and a Program class with def_init library inits, a static Start method of
 * registration calls, and one static handler method per trigger, whose statements CreateFunction
 * fills recursively. Expression components become if/case blocks with conditions from
 * CreateExprsion; other actions become calls with paras from CreateActionFunctionElement.
 * Dictionaries keyed by ComponentID let recursive calls reuse elements already made, so ClearCache
 * and the fresh static document must come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml;
using Evritra.Briratec.Common;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Keeps all per-run state in instance fields plus a static XmlDocument; ClearCache resets
    /// every instance field, and ApplyActionScript then replaces the document, so each call starts
    /// from an empty script.
    /// </summary>
    public class DIYBusinessManager : IDIYBusiness
    {

        #region Methods

        #region " Public "
        /// <summary>
        /// Maps a trigger's ComponentID to the statements element inside its handler method, so
        /// later actions for the same trigger are appended to that method instead of defining a
        /// second method with the same name.
        /// </summary>
        private Dictionary<string, XmlElement> methodStatementsElements = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Maps an expression component's ComponentID to its single if element; each connector stub
        /// of that component adds its own case under this one if.
        /// </summary>
        private Dictionary<string, XmlElement> expressionElements = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Keyed by ComponentID followed by ConnectorStubIndex as text, e.g. ID "A" with stub 1
        /// gives "A1"; holds the statements body of that case so further actions on the same stub
        /// land in it.
        /// </summary>
        private Dictionary<string, XmlElement> statementsElements = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Same key as statementsElements but holds the case element itself; whether the key is
        /// present decides if a new case and its condition are built.
        /// </summary>
        private Dictionary<string, XmlElement> caseElements = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Library names already emitted as init_library elements in this run, kept only to drop
        /// duplicates.
        /// </summary>
        private List<string> librarys = new List<string>();
        /// <summary>
        /// Reference names already emitted under def_script in this run, kept for the same
        /// de-duplication.
        /// </summary>
        private List<string> references = new List<string>();
        /// <summary>
        /// ComponentID to the registration call placed in Start, so a trigger component is
        /// registered at most once even when several items share its ID.
        /// </summary>
        private Dictionary<string, XmlElement> triggerEvents = new Dictionary<string, XmlElement>();
        /// <summary>
        /// Static, so every instance shares it; ApplyActionScript replaces it per run, and all
        /// helpers create nodes from it because XmlNode.AppendChild rejects a node created by a
        /// different document.
        /// </summary>
        static XmlDocument document = new XmlDocument();
        /// <summary>
        /// Localized text read once per process and placed, in quotes, inside the lock-screen
        /// condition that CreateExprsion builds.
        /// </summary>
        private static readonly string lockScreenNotify = LanguageResourceHelper.RetrieveValue("Script_Message_LockScreenNotify");
        /// <summary>
        /// Name of the static int the script declares to guard battery handler cases; see
        /// CreateBattryPataElement, CreateBattryVarilble and CreateSetBattryVariable.
        /// </summary>
        private static readonly string BatteryHandlerVar = "m_RegisterBatteryHandlerVar1";

        /// <summary>
        /// Second argument of Sleep and LogonUser calls; starts true after ClearCache and flips
        /// after each such call, so a call and its repeated copy get true and then false.
        /// </summary>
        private bool ac = true;
        /// <summary>
        /// Last value assigned to the battery guard variable in the generated script; only
        /// CreateSetBattryVariable advances it.
        /// </summary>
        private int battryVariable;
        /// <summary>
        /// Set once the battery guard variable has been declared, so a run declares it at most
        /// once.
        /// </summary>
        private bool addedBattryVariable;
        /// <summary>
        /// The StartApp item, whose actions are written straight into Start after every other
        /// trigger has been registered; with several StartApp items only the last one seen is kept.
        /// </summary>
        private WorkItemValue startTrigger;
        /// <summary>
        /// Outbox item waiting to be embedded as the image argument of the next face check
        /// condition; CreateExprsion sets it back to null once it has used it.
        /// </summary>
        private WorkItemValue tempWorkItem;

        
        /// <summary>
        /// Apply action script, and will write the script to the action file.
        /// </summary>
        /// <param name="items">itmes</param>
        /// <param name="scriptFilePath">file path</param>
        public void ApplyActionScript(List<WorkItemValue> items, string scriptFilePath)
        {
            // With no items nothing is generated, and any file already at scriptFilePath is left
            // untouched.
            if (items == null || items.Count == 0)
            {
                return;
            }

            // Must run before building: the de-duplication lists and element caches from a
            // previous run would otherwise suppress references, libraries, methods and cases that
            // the new document still needs.
            ClearCache();

            // Every helper below creates elements from this new document, so it has to be in place
            // before any of them is called.
            document = new XmlDocument();

            XmlDeclaration newxmldec = document.CreateXmlDeclaration("1.0", "utf-8", string.Empty);
            document.AppendChild(newxmldec);

            XmlElement elementScript = document.CreateElement("def_script");

            // The root is attached now but def_class only at the very end, so reference elements
            // appended to the root during the loop come before the class in the saved file.
            document.AppendChild(elementScript);
            

            // Program receives def_init, the Start method, the optional battery guard variable and
            // every handler method, in the order they are appended.
            XmlElement elementDefClass = document.CreateElement("def_class");
            elementDefClass.SetAttribute("name", "Program");

            // Collects the init_library elements of every item and its descendants.
            XmlElement elementDefInit = document.CreateElement("def_init");
            elementDefClass.AppendChild(elementDefInit);

            //在客户端生成动作哪里调用Start方法
            XmlElement elementTriggerMethod = CreateTriggerMethodElement();
            elementDefClass.AppendChild(elementTriggerMethod);

            // Start's statements receive, in order, the registration and set-trigger-time calls
            // made during the loop, then StartApp actions, then the optional stop call.
            XmlElement elementTriggerStatement = document.CreateElement("statements");
            elementTriggerMethod.AppendChild(elementTriggerStatement);

            foreach (WorkItemValue item in items)
            {
                // An item with no child actions contributes nothing at all, not even its
                // references or libraries.
                if (item.WorkItemList.Count == 0)
                {
                    continue;
                }
                // The component's Function name drives both the registration call and the handler
                // method name built below.
                ComponentEntity entity = CacheHelper.RetrieveComponent(item.ComponentName);

                //get references
                List<XmlElement> referenceElements = CreateWorkItemReferences(item);

                //Add reference node
                foreach (XmlElement referenceItem in referenceElements)
                {
                    // References come from the item and all its descendants and are already
                    // de-duplicated across the whole run.
                    elementScript.AppendChild(referenceItem);
                }

                //Get librarys
                List<XmlElement> libraryElements = CreateWorkItemLibrary(item);

                //Add library node
                foreach (XmlElement libraryItem in libraryElements)
                {
                    // Libraries are gathered the same way and go under def_init rather than the
                    // root.
                    elementDefInit.AppendChild(libraryItem);
                }

                // An EmailMessage item writes its first child's actions straight into Start and
                // writes the INI file with an error count converted from its EntityData; the break
                // stops the loop, so later items are skipped, though StartApp actions and the end
                // element are still added.
                if (item.ComponentName == ComponentType.EmailMessage.ToString() && item.WorkItemList.Count > 0)
                {
                    CreateFunction(item, elementTriggerStatement, item.WorkItemList[0]);
                    CreateLoginErrorFile(scriptFilePath, Convert.ToInt32(item.EntityData.EntityData));
                    break;
                }

                // StartApp gets no registration call and no handler method; its actions are added
                // after the loop.
                if (item.ComponentName == ComponentType.StartApp.ToString())
                {
                    startTrigger = item;
                }
                else
                {
                    // The first Battery item declares the guard variable in def_class ahead of its
                    // handler method; later Battery items skip this branch.
                    if (item.ComponentName == ComponentType.Battery.ToString() && !addedBattryVariable)
                    {
                        elementDefClass.AppendChild(CreateBattryPataElement());
                    }
                    else if (item.ComponentName == ComponentType.SetTrigerTime.ToString())
                    {
                        // EntityData must be a SetTriggerTimeEntity, otherwise the as-cast gives
                        // null and reading Sort throws. Sort 1, 2 or 3 swaps the last segment of
                        // the function name, keeping everything up to the last dot:
                        // "Lib.Cls.SetTrigerTime" with Sort 2 becomes
                        // "Lib.Cls.RegisterTrigerWeekTime", and the handler becomes
                        // "RegisterTrigerWeekTimeHandler". Any other Sort keeps the name.
                        var componentExtend = item.EntityData as SetTriggerTimeEntity;
                        if (componentExtend.Sort == 1)
                        {
                            // With no dot in the name LastIndexOf returns -1, the Substring is
                            // empty and only the new name remains.
                            entity.Function.FunctionName = entity.Function.FunctionName.Substring(0, entity.Function.FunctionName.LastIndexOf(".") + 1) + "RegisterTrigerEverydayTime";
                        }
                        else if (componentExtend.Sort == 2)
                        {
                            entity.Function.FunctionName = entity.Function.FunctionName.Substring(0, entity.Function.FunctionName.LastIndexOf(".") + 1) + "RegisterTrigerWeekTime";
                        }
                        else if (componentExtend.Sort == 3)
                        {
                            entity.Function.FunctionName = entity.Function.FunctionName.Substring(0, entity.Function.FunctionName.LastIndexOf(".") + 1) + "RegisterTrigerSomedayTime";
                        }
                    }

                    // Registration happens only the first time a ComponentID is seen; a repeated
                    // ID still gets its actions merged into the existing handler below.
                    if (!triggerEvents.Keys.Contains(item.ComponentID))
                    {
                        // Null for components that are not action items or have no Function, in
                        // which case nothing is registered and the ID stays unrecorded.
                        XmlElement elementTriggerFucntion = CreateTriggerFuntion(entity, item);
                        if (elementTriggerFucntion != null)
                        {
                            elementTriggerStatement.AppendChild(elementTriggerFucntion);
                            triggerEvents.Add(item.ComponentID, elementTriggerFucntion);
                        }
                        if (item.ComponentName == ComponentType.SetTrigerTime.ToString())
                        {
                            // The time settings call follows the registration call and is added
                            // only on the first occurrence of the ID.
                            XmlElement triggerTime = CreateSetTriggerTimeElement(item);
                            elementTriggerStatement.AppendChild(triggerTime);
                        }
                    }

                    //在客户端生成动作哪里生成方法
                    if (item.ComponentName == ComponentType.Battery.ToString() && item.WorkItemList.Count == 0)
                    {
                        List<XmlElement> actionMethodElements = CreateActionMethodElement(item, null, entity.Function.FunctionName + "Handler");
                        foreach (XmlElement e in actionMethodElements)
                        {
                            elementDefClass.AppendChild(e);
                        }
                        continue;
                    }

                    // Each child goes to the trigger's handler; the name passed is FunctionName
                    // plus "Handler", cut to its last segment by CreateActionMethodElement, which
                    // equals the para CreateTriggerFuntion writes. Only the first child yields a
                    // new method; later children return an empty list and are merged into its
                    // cached statements.
                    foreach (WorkItemValue e in item.WorkItemList)
                    {
                        List<XmlElement> actionMethodElements = CreateActionMethodElement(item, e, entity.Function.FunctionName + "Handler");
                        foreach (XmlElement a in actionMethodElements)
                        {
                            elementDefClass.AppendChild(a);
                        }
                    }
                }
            }
            if (startTrigger != null)
            {
                // StartApp actions run inline in Start rather than in a handler, after all
                // registrations made above.
                foreach (WorkItemValue e in startTrigger.WorkItemList)
                {
                    CreateFunction(startTrigger, elementTriggerStatement, e);
                }
            }

            // Null unless the run is a lone StartApp or EmailMessage item.
            XmlElement elementEnd = CreateEndElement(items);
            if (elementEnd != null)
            {
                elementTriggerStatement.AppendChild(elementEnd);
            }

            // Attached last so that def_class follows all reference elements under the root.
            elementScript.AppendChild(elementDefClass);

            // Save overwrites any existing file; the declaration written first fixes the encoding
            // as utf-8.
            document.Save(scriptFilePath);
        }


        /// <summary>
        /// Returns a HostSupport.StopApp call to close Start only when the list has exactly one
        /// item and it is StartApp or EmailMessage; any other list returns null and Start ends
        /// after its registrations and actions.
        /// </summary>
        private XmlElement CreateEndElement(List<WorkItemValue> items)
        {
            XmlElement result = null;
            bool isHasBatteryWatcher = false;
            if (items.Count == 1 && (items[0].ComponentName == ComponentType.StartApp.ToString() || items[0].ComponentName == ComponentType.EmailMessage.ToString()))
            {

                // Emits nothing when any item is a BatteryWatcher.
                foreach (WorkItemValue item in items)
                {
                    if (item.ComponentName == ComponentType.BatteryWatcher.ToString())
                    {
                        isHasBatteryWatcher = true;
                        break;
                    }

                }
                if (!isHasBatteryWatcher)
                {
                    result = document.CreateElement("function");
                    result.SetAttribute("name", "HostSupport.StopApp");
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the declaration of a static int named by BatteryHandlerVar with initial value 0
        /// and marks it added; ApplyActionScript checks that flag, so it is emitted once per run.
        /// </summary>
        private XmlElement CreateBattryPataElement()
        {
            XmlElement result = document.CreateElement("def_variable");
            result.SetAttribute("type", "int");
            result.SetAttribute("name", BatteryHandlerVar);
            result.SetAttribute("prefix", "static");

            XmlElement resultPara = document.CreateElement("para");
            resultPara.InnerText = "0";
            result.AppendChild(resultPara);
            addedBattryVariable = true;

            return result;
        }

        

        /// <summary>
        /// Builds the registration call: the component's function with one para naming the handler
        /// method, e.g. "Lib.Cls.Battery" gives "BatteryHandler". Returns null when the component
        /// has no Function, is not an ActionItem, or expressionElements holds a key equal to the
        /// item's component name.
        /// </summary>
        private XmlElement CreateTriggerFuntion(ComponentEntity entity, WorkItemValue workItem)
        {
            if (entity.Function != null && entity.ComponentItem.ElementType == ElementType.ActionItem && !expressionElements.Keys.Contains(workItem.ComponentName))
            {
                XmlElement result = document.CreateElement("function");
                result.SetAttribute("name", entity.Function.FunctionName);

                XmlElement para = document.CreateElement("para");
                // Takes the text after the last dot; a name with no dot is used whole, since
                // LastIndexOf returns -1 and the Substring starts at 0.
                para.InnerText = entity.Function.FunctionName.Substring(entity.Function.FunctionName.LastIndexOf('.') + 1) + "Handler";
                result.AppendChild(para);

                return result;
            }

            return null;
        }

        /// <summary>
        /// Puts every instance field back to its starting value: empty caches and lists, no
        /// StartApp or pending Outbox item, counter 0, guard not declared, and the Sleep flag true.
        /// </summary>
        private void ClearCache()
        {
            expressionElements.Clear();
            statementsElements.Clear();
            librarys.Clear();
            references.Clear();
            methodStatementsElements.Clear();
            caseElements.Clear();
            triggerEvents.Clear();
            startTrigger = null;
            addedBattryVariable = false;
            battryVariable = 0;
            tempWorkItem = null;
            ac = true;
        }

        /// <summary>
        /// Returns a reference element only the first time a non-empty Reference name is seen in
        /// the run; otherwise null, which callers skip.
        /// </summary>
        private XmlElement CreateComponentReferenec(ComponentEntity entity)
        {
            if (!references.Contains(entity.ComponentItem.Reference) &&
                !string.IsNullOrEmpty(entity.ComponentItem.Reference))
            {
                XmlElement result = document.CreateElement("reference");
                result.SetAttribute("name", entity.ComponentItem.Reference);
                references.Add(entity.ComponentItem.Reference);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Depth-first: the item's own reference comes before those of its children, and children
        /// are visited in list order.
        /// </summary>
        private List<XmlElement> CreateWorkItemReferences(WorkItemValue workItem)
        {
            List<XmlElement> result = new List<XmlElement>();

            ComponentEntity entity = CacheHelper.RetrieveComponent(workItem.ComponentName);
            XmlElement element = CreateComponentReferenec(entity);
            if (element != null)
            {
                result.Add(element);
            }

            if (workItem.WorkItemList != null && workItem.WorkItemList.Count > 0)
            {
                foreach (WorkItemValue item in workItem.WorkItemList)
                {
                    result.AddRange(CreateWorkItemReferences(item));
                }
            }

            return result;
        }

        /// <summary>
        /// Same rule as for references: one init_library per non-empty library name per run, null
        /// for repeats and empty names.
        /// </summary>
        private XmlElement CreateComponentLibrary(ComponentEntity entity)
        {
            if (!librarys.Contains(entity.ComponentItem.LibraryName) &&
                !string.IsNullOrEmpty(entity.ComponentItem.LibraryName))
            {
                XmlElement result = document.CreateElement("init_library");
                result.SetAttribute("name", entity.ComponentItem.LibraryName);
                librarys.Add(entity.ComponentItem.LibraryName);
                return result;
            }

            return null;
        }
        
        /// <summary>
        /// Walks the item tree depth-first like CreateWorkItemReferences, collecting new
        /// init_library elements.
        /// </summary>
        private List<XmlElement> CreateWorkItemLibrary(WorkItemValue workItem)
        {
            List<XmlElement> result = new List<XmlElement>();
            
            ComponentEntity entity = CacheHelper.RetrieveComponent(workItem.ComponentName);
            XmlElement element = CreateComponentLibrary(entity);
            if (element != null)
            {
                result.Add(element);
            }

            if (workItem.WorkItemList != null && workItem.WorkItemList.Count > 0)
            {
                foreach (WorkItemValue item in workItem.WorkItemList)
                {
                    result.AddRange(CreateWorkItemLibrary(item));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the static void Start method with no parameters; ApplyActionScript adds its
        /// statements element separately.
        /// </summary>
        private XmlElement CreateTriggerMethodElement()
        {
            XmlElement result = document.CreateElement("def_method");
            result.SetAttribute("name", "Start");
            result.SetAttribute("prefix", "static");
            XmlElement returnElement = document.CreateElement("return");
            returnElement.SetAttribute("type", "void");
            result.AppendChild(returnElement);
            return result;
        }
        
        /// <summary>
        /// Creates the handler method for frontItem the first time its ComponentID is seen and
        /// writes workItem's actions into it; on later calls it appends into the cached statements
        /// and returns an empty list, so the caller adds each method once.
        /// </summary>
        private List<XmlElement> CreateActionMethodElement(WorkItemValue frontItem, WorkItemValue workItem, string actionMethodName)
        {
            // Keeps only the last segment, e.g. "Lib.Cls.BatteryHandler" becomes "BatteryHandler",
            // matching the para of the registration call.
            actionMethodName = actionMethodName.Substring(actionMethodName.LastIndexOf('.') + 1);
            List<XmlElement> result = new List<XmlElement>();
            ComponentEntity entity = CacheHelper.RetrieveComponent(frontItem.ComponentName);
            if (!methodStatementsElements.Keys.Contains(frontItem.ComponentID))
            {
                ComponentFunction function = entity.Function;

                XmlElement method = document.CreateElement("def_method");
                method.SetAttribute("name", actionMethodName);
                method.SetAttribute("prefix", "static");
                // Parameters copy the trigger function's Paras in order, so conditions that
                // CreateExprsion writes with paras[0].ParaName refer to a parameter of this
                // method.
                foreach (XmlElement paraElement in this.GetFunctionParaElement(function))
                {
                    method.AppendChild(paraElement);
                }
                XmlElement returnElement = document.CreateElement("return");
                returnElement.SetAttribute("type", "void");
                method.AppendChild(returnElement);

                XmlElement xmlStatement = document.CreateElement("statements");
                // The statements are filled before the method is returned, so the first child's
                // actions are already in place when ApplyActionScript appends the method.
                CreateFunction(frontItem, xmlStatement, workItem);
                method.AppendChild(xmlStatement);

                result.Add(method);
                if (!methodStatementsElements.Keys.Contains(frontItem.ComponentID))
                {
                    methodStatementsElements.Add(frontItem.ComponentID, xmlStatement);
                }
            }
            else
            {
                // A later action for the same trigger continues the existing method body,
                // including any if and case already created there.
                XmlElement resultElement = methodStatementsElements[frontItem.ComponentID];
                CreateFunction(frontItem, resultElement, workItem);
            }

            return result;
        }

        /// <summary>
        /// Lazy: each def_para is created only as the caller enumerates, one per FunctionPara in
        /// order.
        /// </summary>
        private IEnumerable<XmlElement> GetFunctionParaElement(ComponentFunction function)
        {
            foreach (FunctionPara paraItem in function.Paras)
            {
                XmlElement elementPara = document.CreateElement("def_para");
                elementPara.SetAttribute("type", paraItem.ParaType);
                elementPara.SetAttribute("name", paraItem.ParaName);
                yield return elementPara;
            }
        }


        /// <summary>
        /// Writes workItem's action into elementStatement, with frontItem as its parent. If the
        /// parent is not an Expression component, the child becomes a plain call and its own
        /// children follow. If the parent is an Expression, the child goes into the case for the
        /// parent's ID and connector stub, creating the if and case on first use. workItem may be
        /// null only on the expression path, which then builds the case without an action.
        /// </summary>
        private void CreateFunction(WorkItemValue frontItem, XmlElement elementStatement, WorkItemValue workItem)
        {
            // A component with no extension counts as Undefined, i.e. a plain action parent.
            DataType expresionType = DataType.Undefined;

            if (CacheHelper.RetrieveComponent(frontItem.ComponentName).ComponentExtention != null)
            {
                expresionType = CacheHelper.RetrieveComponent(frontItem.ComponentName).ComponentExtention.DataType;
            }
            if (expresionType != DataType.Expression)
            {
                ComponentEntity entity = CacheHelper.RetrieveComponent(workItem.ComponentName);
                // A child component with no Function produces nothing, and its descendants are not
                // visited either.
                if (entity.Function != null)
                {
                    ComponentFunction function = entity.Function;
                    string entityDataType = entity.ComponentItem.ComponentName;

                    if (function != null)
                    {
                        DataType workItemExpressionType = DataType.Undefined;
                        if (CacheHelper.RetrieveComponent(workItem.ComponentName).ComponentExtention != null)
                        {
                            workItemExpressionType = CacheHelper.RetrieveComponent(workItem.ComponentName).ComponentExtention.DataType;
                        }

                        if (workItemExpressionType != DataType.Expression)
                        {
                            // Outbox whose first child is an auto-attaching SendMail becomes a
                            // single SendMail call whose attachment argument is the Outbox call
                            // itself; then SendMail's own children follow. Only the first child is
                            // checked.
                            if (workItem.ComponentName == ComponentType.Outbox.ToString() && workItem.WorkItemList.Count > 0 && CacheHelper.RetrieveComponent(workItem.WorkItemList[0].ComponentName).ComponentExtention != null && workItem.WorkItemList[0].ComponentName == ComponentType.SendMail.ToString() && (workItem.WorkItemList[0].EntityData as SendMailEntity).IsAutoAttachment)
                            {
                                XmlElement element = this.CreateSendEmailElement(workItem, workItem.WorkItemList[0]);
                                elementStatement.AppendChild(element);

                                CreateWorkItemListElement(elementStatement, workItem.WorkItemList[0]);
                            }
                            else if (workItem.ComponentName == ComponentType.Outbox.ToString() && workItem.WorkItemList.Count > 0 && CacheHelper.RetrieveComponent(workItem.WorkItemList[0].ComponentName).ComponentExtention != null && workItem.WorkItemList[0].ComponentName == ComponentType.VerifyIsSamePerson.ToString() && (workItem.WorkItemList[0].EntityData as VerifyIsSamePersonEntity).IsAutoAttachment)
                            {
                                foreach (WorkItemValue item in workItem.WorkItemList)
                                {
                                    CreateFunction(workItem, elementStatement, item);
                                }
                            }
                            else
                            {
                                // Usual case: one call built from the child's function and
                                // EntityData.
                                XmlElement functionElement = this.CreateActionFunctionElement(entityDataType, function, workItem.EntityData);

                                elementStatement.AppendChild(functionElement);

                                // The repeated call is built separately, so for Sleep and
                                // LogonUser the ac flag differs between the two copies.
                                if (workItem.ComponentName == ComponentType.Sleep.ToString() || workItem.ComponentName == ComponentType.LogonUser.ToString() || workItem.ComponentName == ComponentType.Attention.ToString())
                                {
                                    //note点击按钮时会关闭提示框，因此解锁界面的提示框一次解锁界面后要再调用一次
                                    XmlElement repeatedFunctionElement = this.CreateActionFunctionElement(entityDataType, function, workItem.EntityData);
                                    elementStatement.AppendChild(repeatedFunctionElement);
                                }

                                // Then the child's own children follow, as calls or as nested
                                // condition blocks.
                                CreateWorkItemListElement(elementStatement, workItem);
                            }
                            
                        }
                        else
                        {
                            //自动抓取图片方法参数处理
                            if (frontItem.ComponentName == ComponentType.Outbox.ToString() &&
                                (workItem.ComponentName == ComponentType.VerifyIsSamePerson.ToString() || workItem.ComponentName == ComponentType.VerifyFaceFeature.ToString() || workItem.ComponentName == ComponentType.HasFaceInImage.ToString()) || workItem.ComponentName == ComponentType.Veriface.ToString())
                            {
                                // Set when the parent is Outbox and the child is one of the three
                                // face checks, and also whenever the child is Veriface regardless
                                // of parent, since the && binds tighter than the final ||.
                                this.tempWorkItem = frontItem;
                            }

                            // A leaf expression recurses with a null child, which still builds its
                            // if, case and condition but adds no action to the case.
                            if (workItem.WorkItemList == null || workItem.WorkItemList.Count == 0)
                            {
                                this.CreateFunction(workItem, elementStatement, null);
                            }
                            else
                            {
                                // Each child is written with the expression as parent, i.e. into
                                // that expression's case for its own stub.
                                foreach (WorkItemValue item in workItem.WorkItemList)
                                {
                                    CreateFunction(workItem,elementStatement, item);//recursive
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                XmlElement ifEpElement = null;
                // One if per expression ComponentID per run; later calls reuse it so all stubs of
                // one component share it.
                if (!this.expressionElements.Keys.Contains(frontItem.ComponentID))
                {
                    ifEpElement = document.CreateElement("if");
                    elementStatement.AppendChild(ifEpElement);
                    if (!this.expressionElements.Keys.Contains(frontItem.ComponentID))
                    {
                        this.expressionElements.Add(frontItem.ComponentID, ifEpElement);
                    }
                }
                else
                {
                    ifEpElement = this.expressionElements[frontItem.ComponentID];
                }

                XmlElement caseEpElement = null;
                // One case per ComponentID and connector stub; a second action on the same stub is
                // appended to the existing case body.
                if (!this.caseElements.Keys.Contains(frontItem.ComponentID + frontItem.ConnectorStubIndex))
                {
                    XmlElement caseElement = document.CreateElement("case");
                    ifEpElement.AppendChild(caseElement);

                    //此条用例要执行的表达式
                    this.CreateExprsion(caseElement, frontItem.ComponentName, frontItem.EntityData, CacheHelper.RetrieveComponent(frontItem.ComponentName).Function.Paras);

                    // The case body is registered before any statements are added so later calls
                    // for the same stub find it.
                    caseEpElement = document.CreateElement("statements");
                    if (!this.statementsElements.Keys.Contains(frontItem.ComponentID + frontItem.ConnectorStubIndex))
                    {
                        this.statementsElements.Add(frontItem.ComponentID + frontItem.ConnectorStubIndex, caseEpElement);
                    }
                    // A Battery case starts with the guard: return when the variable already holds
                    // the next counter value, then store that value. See CreateBattryVarilble for
                    // a worked trace.
                    if (frontItem.ComponentName == ComponentType.Battery.ToString())
                    {
                        caseEpElement.AppendChild(CreateBattryVarilble(battryVariable));

                        caseEpElement.AppendChild(CreateSetBattryVariable());
                    }

                    caseElement.AppendChild(caseEpElement);
                    // The case is recorded only after its condition and body exist, so a repeat
                    // lookup always finds a complete case.
                    this.caseElements.Add(frontItem.ComponentID + frontItem.ConnectorStubIndex.ToString(), caseElement);
                }
                else
                {
                    caseEpElement = this.statementsElements[frontItem.ComponentID + frontItem.ConnectorStubIndex];
                }

                // With a null child the case stays with only its condition and any battery guard.
                if (workItem != null)
                {
                    ComponentEntity componentEntity = CacheHelper.RetrieveComponent(workItem.ComponentName);

                    //如果动作项能够被执行，那么连接器之间的动作项要被执行
                    if (componentEntity.Function != null)
                    {
                        // A child that is itself an Expression gets no call here; its children,
                        // visited below, open a nested if inside this case.
                        if (componentEntity.ComponentExtention == null || componentEntity.ComponentExtention.DataType != DataType.Expression)
                        {
                            string entityDataType = componentEntity.ComponentItem.ComponentName;
                            XmlElement functionElement = this.CreateActionFunctionElement(entityDataType, componentEntity.Function, workItem.EntityData);
                            caseEpElement.AppendChild(functionElement);

                            if (workItem.ComponentName == ComponentType.Sleep.ToString() || workItem.ComponentName == ComponentType.LogonUser.ToString() || workItem.ComponentName == ComponentType.Attention.ToString())
                            {
                                //note点击按钮时会关闭提示框，因此解锁界面的提示框一次解锁界面后要再调用一次
                                XmlElement repeatedFunctionElement = this.CreateActionFunctionElement(entityDataType, componentEntity.Function, workItem.EntityData);
                                caseEpElement.AppendChild(repeatedFunctionElement);
                            }
                        }
                        // Each grandchild is written with the child as parent into this case body.
                        if (workItem.WorkItemList != null && workItem.WorkItemList.Count >= 0)
                        {
                            foreach (WorkItemValue item in workItem.WorkItemList)
                            {
                                this.CreateFunction(workItem, caseEpElement, item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds if (guard == value + 1) { return }. The argument is a copy, so the increment does
        /// not touch the field. With the field at 0 the condition reads
        /// "m_RegisterBatteryHandlerVar1 == 1"; CreateSetBattryVariable then sets the field to 1
        /// and emits the assignment of 1, so this case returns while the variable still holds the
        /// value it stored.
        /// </summary>
        private XmlElement CreateBattryVarilble(int battryVariable)
        {
            battryVariable++;
            XmlElement ifBattryCaseElement = document.CreateElement("if");
            XmlElement caseBattryCaseElement = document.CreateElement("case");
            ifBattryCaseElement.AppendChild(caseBattryCaseElement);
            XmlElement paraBattryCaseElement = document.CreateElement("para");
            paraBattryCaseElement.InnerText = BatteryHandlerVar + " == " + battryVariable;
            caseBattryCaseElement.AppendChild(paraBattryCaseElement);
            XmlElement statemnetsBattryCaseElement = document.CreateElement("statements");
            
            caseBattryCaseElement.AppendChild(statemnetsBattryCaseElement);
            XmlElement returnBattryCaseElement = document.CreateElement("return");
            statemnetsBattryCaseElement.AppendChild(returnBattryCaseElement);

            return ifBattryCaseElement;
        }

        /// <summary>
        /// Advances the field and emits set_variable with the new value, e.g. from 1 to 2 for the
        /// second Battery case of the run.
        /// </summary>
        private XmlElement CreateSetBattryVariable()
        {
            battryVariable++;
            XmlElement setBattryCaseElement = document.CreateElement("set_variable");
            setBattryCaseElement.SetAttribute("name",BatteryHandlerVar);
            XmlElement paraBattryCaseElement = document.CreateElement("para");
            paraBattryCaseElement.InnerText = battryVariable.ToString();
            setBattryCaseElement.AppendChild(paraBattryCaseElement);

            return setBattryCaseElement;
        }

        /// <summary>
        /// Builds the SendMail call with address, subject and content, then a fourth para holding a
        /// nested call of the Outbox item's function with its file path, in place of a fixed
        /// attachment path.
        /// </summary>
        private XmlElement CreateSendEmailElement(WorkItemValue autoPhotoItem, WorkItemValue sendEmailItem)
        {
            XmlElement function = document.CreateElement("function");
            function.SetAttribute("name", CacheHelper.RetrieveComponent(sendEmailItem.ComponentName).Function.FunctionName);
            SendMailEntity entityData = sendEmailItem.EntityData as SendMailEntity;
            function.AppendChild(CreateParaElement(entityData.MailToAddr));
            function.AppendChild(CreateParaElement(entityData.MailSubject));
            function.AppendChild(CreateParaElement(entityData.MailContent));
            XmlElement para = document.CreateElement("para");
            function.AppendChild(para); //Attachment
            XmlElement autoPhotoFunction = document.CreateElement("function");
            autoPhotoFunction.SetAttribute("name", CacheHelper.RetrieveComponent(autoPhotoItem.ComponentName).Function.FunctionName);
            // Backslashes are doubled because the path ends up inside a quoted script string:
            // C:\a\b becomes C:\\a\\b.
            autoPhotoFunction.AppendChild(CreateParaElement(autoPhotoItem.EntityData.EntityData.ToString().Replace("\\", "\\\\"))); //next func nedd "\\". but the screenShot imge path is "\"
            para.AppendChild(autoPhotoFunction);

            return function;
        }
        
        /// <summary>
        /// Writes each child of workItem into elementStatement in list order, with the same Outbox
        /// and SendMail special case as CreateFunction and a repeated call for Sleep, LogonUser and
        /// Attention.
        /// </summary>
        private void CreateWorkItemListElement(XmlElement elementStatement, WorkItemValue workItem)
        {
            if (workItem.WorkItemList != null && workItem.WorkItemList.Count > 0)
            {
                foreach (WorkItemValue item in workItem.WorkItemList)
                {
                    // An Outbox child whose first child is an auto-attaching SendMail is folded
                    // into one SendMail call, then SendMail's children are processed recursively.
                    if (item.ComponentName == ComponentType.Outbox.ToString() && item.WorkItemList.Count > 0 &&
                        CacheHelper.RetrieveComponent(item.WorkItemList[0].ComponentName).ComponentExtention != null &&
                        item.WorkItemList[0].ComponentName == ComponentType.SendMail.ToString() &&
                        (item.WorkItemList[0].EntityData as SendMailEntity).IsAutoAttachment)
                    {
                        //自动抓取截图
                        XmlElement element = this.CreateSendEmailElement(item, item.WorkItemList[0]);
                        elementStatement.AppendChild(element);

                        CreateWorkItemListElement(elementStatement, item.WorkItemList[0]);
                    }
                    else
                    {

                        // Components without an extension count as Undefined and take the plain
                        // call branch.
                        ComponentEntity entity = CacheHelper.RetrieveComponent(item.ComponentName);
                        DataType expressionType = DataType.Undefined;
                        if (entity.ComponentExtention != null)
                        {
                            expressionType = entity.ComponentExtention.DataType;
                        }

                        if (entity.Function != null)
                        {
                            // Uses the entity's ComponentType name to pick the para layout in
                            // CreateActionFunctionElement.
                            string entityDataType = entity.ComponentType.ToString();
                            XmlElement functionElement = null;
                            if (expressionType != DataType.Expression)
                            {
                                functionElement = this.CreateActionFunctionElement(entityDataType, entity.Function, item.EntityData);
                                elementStatement.AppendChild(functionElement);

                                if (item.ComponentName == ComponentType.Sleep.ToString() || item.ComponentName == ComponentType.LogonUser.ToString() || item.ComponentName == ComponentType.Attention.ToString())
                                {
                                    //note点击按钮时会关闭提示框，因此解锁界面的提示框一次解锁界面后要再调用一次
                                    XmlElement repeatedFunctionElement = this.CreateActionFunctionElement(entityDataType, entity.Function, item.EntityData);
                                    elementStatement.AppendChild(repeatedFunctionElement);
                                }

                                // Grandchildren go through CreateFunction with this child as
                                // parent, so expression grandchildren open condition blocks.
                                if (item.WorkItemList != null && item.WorkItemList.Count > 0)
                                {
                                    foreach (WorkItemValue subItem in item.WorkItemList)
                                    {
                                        CreateFunction(item, elementStatement, subItem); //docment nood more statements
                                    }
                                }
                            }
                            else
                            {
                                // An expression child is passed on with workItem as parent;
                                // CreateFunction then recurses into it as the new parent.
                                CreateFunction(workItem, elementStatement, item); //docment nood more statements
                            }
                        }
                    }
                }
            }
        }

      
        /// <summary>
        /// Appends to the case element a para holding the condition for one expression component;
        /// components with no matching branch, or whose branch leaves elementExprsion null, add no
        /// condition. The text goes in as InnerText or InnerXml, so embedded function calls become
        /// real child elements.
        /// </summary>
        private void CreateExprsion(XmlElement element, string expresionType, object entityData,List<FunctionPara> paras)
        {
            XmlElement elementExprsion = null;
            string expresionValue = string.Empty;
            // Enum.Parse throws ArgumentException when the component name is not a ComponentType
            // member.
            ComponentType expresionValueType = (ComponentType)Enum.Parse(typeof(ComponentType), expresionType);
            switch (expresionValueType)
            {
                case ComponentType.Battery:
                    if (entityData != null)
                    {
                        elementExprsion = document.CreateElement("para");
                        string angleParaName = paras[0].ParaName;
                        BatteryEntity entity = entityData as BatteryEntity;
                        // With para name "p", LowerValue 20 and UpperValue 80 this gives "p>=20 &&
                        // p<=80"; InnerText escapes the ampersands when saved.
                        expresionValue = angleParaName + ">=" + entity.LowerValue + " && " + angleParaName + "<=" + entity.UpperValue;
                        elementExprsion.InnerText = expresionValue;
                    }
                    break;
                case ComponentType.LockDesktopNotification:
                    // Toggles IsLocked and IsUsed on the entity itself on each call. From 0 it
                    // becomes 1 and no condition is added; from any other value it becomes 0 and
                    // the condition compares an Outbox call showing the notification to 0.
                    LockDesktopNotificationEntity lockEntity = entityData as LockDesktopNotificationEntity;
                    if (lockEntity.IsLocked == 0)
                    {
                        lockEntity.IsLocked = 1;
                        lockEntity.IsUsed = true;
                    }
                    else
                    {
                        lockEntity.IsLocked = 0;
                        lockEntity.IsUsed = false;
                        elementExprsion = document.CreateElement("para");
                        // The second argument is Second multiplied by 1000, e.g. 5 gives 5000.
                        expresionValue = "<function name=\"Evritra.Sample.SampleLibrary.Outbox\"><para>\"" + lockScreenNotify + "\"</para><para>" + (lockEntity.Second * 1000) + "</para></function>==" + lockEntity.IsLocked;
                        elementExprsion.InnerXml = expresionValue;
                    }
                    break;
                case ComponentType.MircphoneKnock:
                    elementExprsion = document.CreateElement("para");
                    // EntityData 2 and 3 pick the two event constants, cast to the first
                    // parameter's type; any other value leaves the string empty, so the para has
                    // no content.
                    if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 2)
                    {
                        expresionValue = paras[0].ParaName + " == (" + paras[0].ParaType + ")Evritra.RIC.RAP_Indeify_Event.RAP_TWO";
                    }
                    else if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 3)
                    {
                        expresionValue = paras[0].ParaName + " == (" + paras[0].ParaType + ")Evritra.RIC.RAP_Indeify_Event.RAP_THREE";
                    }
                    elementExprsion.InnerXml = expresionValue;
                    break;
                case ComponentType.DisplayScreen:
                    elementExprsion = document.CreateElement("para");
                    // EntityData 0 and 1 pick the two lid constants; other values leave an empty
                    // para.
                    if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 0)
                    {
                        expresionValue = paras[0].ParaName + " == (" + paras[0].ParaType + ")Evritra.RIC.LidAction.LID_OPEN";
                    }
                    else if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 1)
                    {
                        expresionValue = paras[0].ParaName + " == (" + paras[0].ParaType + ")Evritra.RIC.LidAction.LID_CLOSED";
                    }
                    elementExprsion.InnerXml = expresionValue;
                    break;
                case ComponentType.UsageMode:
                    elementExprsion = document.CreateElement("para");
                    // EntityData 0, 1 and 2 pick one of three mode constants compared against the
                    // current usage mode; other values give an empty para.
                    if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 0)
                    {
                        expresionValue = "<function name=\"Evritra.OnekeyTheater.OnekeyTheaterLibrary.GetCurrentUsageMode\"></function>==Evritra.OnekeyTheater.OnekeyTheaterLibrary.MODE_TYPE.MODE_NORMAL";
                    }
                    else if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 1)
                    {
                        expresionValue = "<function name=\"Evritra.OnekeyTheater.OnekeyTheaterLibrary.GetCurrentUsageMode\"></function>==Evritra.OnekeyTheater.OnekeyTheaterLibrary.MODE_TYPE.MODE_MOVIE";
                    }
                    else if (Convert.ToInt32((entityData as SpreadUnitEntitiesBase).EntityData) == 2)
                    {
                        expresionValue = "<function name=\"Evritra.OnekeyTheater.OnekeyTheaterLibrary.GetCurrentUsageMode\"></function>==Evritra.OnekeyTheater.OnekeyTheaterLibrary.MODE_TYPE.MODE_INTELLIGENT";
                    }

                    elementExprsion.InnerXml = expresionValue;
                    break;
                case ComponentType.Veriface:
                    // A condition is written only when ValidateResult is true; otherwise the case
                    // has none.
                    if ((entityData as VerifaceEntity).ValidateResult)
                    {
                        elementExprsion = document.CreateElement("para");
                        expresionValue = "<function name=\"Evritra.Veriface.VerifaceLibrary.VerifyIsLogonUser\"></function>==Evritra.Veriface.VERIFACE_ERROR_SUCCESS";
                        elementExprsion.InnerXml = expresionValue;
                    }
                    break;
                case ComponentType.VerifyIsSamePerson:
                    if (entityData != null && (entityData as VerifyIsSamePersonEntity).ValidateResult)
                    {
                        elementExprsion = document.CreateElement("para");
                        // SecurityElement.Escape turns characters such as & and < into entities so
                        // the path does not break InnerXml parsing, and the backslashes are
                        // doubled for the quoted script string.
                        expresionValue = "<function name=\"Evritra.Veriface.VerifaceLibrary.VerifyIsSamePersonWithTwoImage\"><para>\"" + SecurityElement.Escape(((entityData as VerifyIsSamePersonEntity).FirstPersonPhoto).Replace("\\", "\\\\")) + "\"</para>";

                        //自动截图
                        if ((entityData as VerifyIsSamePersonEntity).IsAutoAttachment && this.tempWorkItem != null && this.tempWorkItem.ComponentName == ComponentType.Outbox.ToString())
                        {
                            // With an auto attachment and a pending Outbox item, the second
                            // argument is a call of the Outbox function with its own path instead
                            // of a second photo.
                            XmlElement function = document.CreateElement("function");
                            function.SetAttribute("name", CacheHelper.RetrieveComponent(this.tempWorkItem.ComponentName).Function.FunctionName);
                            function.AppendChild(CreateParaElement(this.tempWorkItem.EntityData.EntityData.ToString().Replace("\\", "\\\\")));
                            expresionValue = expresionValue +
                                     "<para>" +
                                         function.OuterXml +
                                     "</para>"+
                                    "<para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true";

                            // Cleared so the same Outbox item is embedded in at most one
                            // condition.
                            this.tempWorkItem = null;


                        }
                        else
                        {
                            // Without an auto attachment the second photo path is escaped and
                            // quoted like the first.
                            expresionValue = expresionValue +
                                     "<para>" + "\"" +
                                         SecurityElement.Escape(((entityData as VerifyIsSamePersonEntity).SecondPersonPhoto).Replace("\\", "\\\\"))
                                     + "\"" + "</para>"+
                                    "<para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true";
                        }

                        elementExprsion.InnerXml = expresionValue;
                    }
                    break;
                case ComponentType.VerifyFaceFeature:
                    // Same shape as VerifyIsSamePerson but calls the feature code check with the
                    // entity's photo paths.
                    if (entityData != null && (entityData as VerifyIsSamePersonEntity).ValidateResult)
                    {
                        elementExprsion = document.CreateElement("para");
                        expresionValue = "<function name=\"Evritra.Veriface.VerifaceLibrary.VerifyFaceFeatureCode\"><para>\"" + SecurityElement.Escape(Convert.ToString((entityData as VerifyFaceFeatureEntity).FirstPersonPhoto).Replace("\\", "\\\\")) + "\"" + "</para>";

                        //自动截图
                        if ((entityData as VerifyFaceFeatureEntity).IsAutoAttachment && this.tempWorkItem != null && this.tempWorkItem.ComponentName == ComponentType.Outbox.ToString())
                        {
                            XmlElement function = document.CreateElement("function");
                            function.SetAttribute("name", CacheHelper.RetrieveComponent(this.tempWorkItem.ComponentName).Function.FunctionName);
                            function.AppendChild(CreateParaElement(this.tempWorkItem.EntityData.EntityData.ToString().Replace("\\", "\\\\")));
                            expresionValue = expresionValue +
                                     "<para>" +
                                         function.OuterXml +
                                     "</para>" +
                                    "<para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true";

                            // Cleared after use like the VerifyIsSamePerson branch.
                            this.tempWorkItem = null;


                        }
                        else
                        {


                            expresionValue = expresionValue +
                                     "<para>" + "\"" +
                                         SecurityElement.Escape(Convert.ToString((entityData as VerifyFaceFeatureEntity).SecondPersonPhoto).Replace("\\", "\\\\"))
                                     + "\"" + "</para>"+
                                    "<para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true"; 
                        }

                        elementExprsion.InnerXml = expresionValue;
                    }
                    break;
                case ComponentType.HasFaceInImage:
                    if (entityData != null && (entityData as HasFaceInImageEntity).ValidateResult)
                    {
                        elementExprsion = document.CreateElement("para");
                        // Unlike the two branches above there is no first photo argument: the call
                        // takes one image and the rate constant.
                        expresionValue = "<function name=\"Evritra.Veriface.VerifaceLibrary.VerifyFaceFeatureCode\">";

                        //自动截图
                        if ((entityData as HasFaceInImageEntity).IsAutoAttachment && this.tempWorkItem != null && this.tempWorkItem.ComponentName == ComponentType.Outbox.ToString())
                        {
                            XmlElement function = document.CreateElement("function");
                            function.SetAttribute("name", CacheHelper.RetrieveComponent(this.tempWorkItem.ComponentName).Function.FunctionName);
                            function.AppendChild(CreateParaElement(this.tempWorkItem.EntityData.EntityData.ToString().Replace("\\", "\\\\")));
                            expresionValue = expresionValue +
                                     "<para>" +
                                         function.OuterXml +
                                     "</para>" +
                                    "<para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true";

                            this.tempWorkItem = null;


                        }
                        else
                        {
                            // Without an auto attachment the image argument is the entity's
                            // PhotoImagePath, escaped, backslash-doubled and quoted.
                            expresionValue = expresionValue + "<para>" + "\"" + SecurityElement.Escape(Convert.ToString((entityData as HasFaceInImageEntity).PhotoImagePath).Replace("\\", "\\\\")) + "\"" + "</para><para>Evritra.Veriface.FAR_Acceptable_Rate.FAR_HIGHER</para></function>==true";
                        }

                        elementExprsion.InnerXml = expresionValue;
                    }
                    break;
                default:
                    break;
            }

            // A null elementExprsion adds nothing, leaving the case without a condition.
            if (elementExprsion != null)
            {
                element.AppendChild(elementExprsion);
            }
        }

        /// <summary>
        /// Builds a call of function with paras chosen by the component type; when entityDataType
        /// is empty the type is -1, matching no named case, and when entityData is null the call
        /// has no paras at all.
        /// </summary>
        private XmlElement CreateActionFunctionElement(string entityDataType, ComponentFunction function, SpreadUnitEntitiesBase entityData)
        {

            XmlElement functionElement = document.CreateElement("function");
            functionElement.SetAttribute("name", function.FunctionName);
            ComponentType componentType = (ComponentType)(-1);
            if (!string.IsNullOrEmpty(entityDataType))
            {
                componentType = (ComponentType)Enum.Parse(typeof(ComponentType), entityDataType);
            }
            // Each case reads fields of its own entity subclass, so EntityData must be the
            // subclass the case expects.
            if (entityData != null)
            {
                switch (componentType)
                {
                    case ComponentType.SendMail:
                        {
                            SendMailEntity mailEntity = entityData as SendMailEntity;
                            functionElement.AppendChild(CreateParaElement(mailEntity.MailToAddr));
                            functionElement.AppendChild(CreateParaElement(mailEntity.MailSubject));
                            functionElement.AppendChild(CreateParaElement(mailEntity.MailContent));
                            // The attachment para is always present: a backslash-doubled path, or
                            // an empty quoted string when there is none.
                            if (!string.IsNullOrEmpty(mailEntity.AttchmentLocation))
                            {
                                //need "\" ,like "\\back\\"
                                functionElement.AppendChild(CreateParaElement(mailEntity.AttchmentLocation.Replace("\\", "\\\\")));
                            }
                            else
                            {
                                functionElement.AppendChild(CreateParaElement(string.Empty));
                            }
                            break;
                        }
                    case ComponentType.LockDesktopNotification:
                        {
                            LockDesktopNotificationEntity acEntity = entityData as LockDesktopNotificationEntity;
                            // An empty first argument, then Second as is, unlike the lock
                            // condition in CreateExprsion, which multiplies it by 1000.
                            functionElement.AppendChild(CreateParaElement(string.Empty));
                            functionElement.AppendChild(CreateParaElement(acEntity.Second));
                            break;
                        }
                    case ComponentType.SetLEDBrightness:
                        {
                            SetLEDBrightnessEntity setLEDBrightness = entityData as SetLEDBrightnessEntity;
                            // The six LED values go into one int array para in LED1 to LED6 order,
                            // e.g. "10,20,30,40,50,60".
                            List<int> listBrightness = new List<int>();
                            listBrightness.Add(setLEDBrightness.LED1);
                            listBrightness.Add(setLEDBrightness.LED2);
                            listBrightness.Add(setLEDBrightness.LED3);
                            listBrightness.Add(setLEDBrightness.LED4);
                            listBrightness.Add(setLEDBrightness.LED5);
                            listBrightness.Add(setLEDBrightness.LED6);
                            functionElement.AppendChild(CreateParaElement(listBrightness));
                            break;
                        }
                    case ComponentType.Outbox:
                        {
                            // The file location is backslash-doubled for the quoted script string.
                            string fileLocation = entityData.EntityData.ToString().Replace("\\", "\\\\");
                            functionElement.AppendChild(CreateParaElement(fileLocation));
                            break;
                        }
                    case ComponentType.AppLaunching:
                        {
                            // An empty location stays empty; otherwise backslashes are doubled.
                            string appTottleLocation = string.IsNullOrEmpty(entityData.EntityData.ToString()) ? string.Empty : entityData.EntityData.ToString().Replace("\\", "\\\\");
                            functionElement.AppendChild(CreateParaElement(appTottleLocation));
                            break;
                        }
                    case ComponentType.SwitchWallpaper:
                        {
                            // Sort 1 passes a folder and SortMode; any other Sort passes a single
                            // image file. A SortMode string that starts with the order prefix is
                            // written unquoted by CreateParaElement.
                            if ((entityData as SwitchWallpaperEnity).Sort == 1)
                            {
                                functionElement.AppendChild(CreateParaElement((entityData as SwitchWallpaperEnity).ImageFolderPath.Replace("\\", "\\\\")));
                                functionElement.AppendChild(CreateParaElement((entityData as SwitchWallpaperEnity).SortMode));
                            }
                            else
                            {
                                functionElement.AppendChild(CreateParaElement((entityData as SwitchWallpaperEnity).ImageFilePath.Replace("\\", "\\\\")));
                            }
                            break;
                        }
                    case ComponentType.LidActionInHomePage:
                        {
                            // Converted to int so the para is an unquoted number.
                            functionElement.AppendChild(CreateParaElement(Convert.ToInt32(entityData.EntityData)));
                            break;
                        }
                    case ComponentType.Sleep:
                    case ComponentType.LogonUser:
                        {
                            // Second times 60, e.g. 2 gives 120, followed by the alternating ac
                            // flag; the flag flips after every Sleep or LogonUser call.
                            double seconds = (entityData as SleepEntity).Second * 60d;
                            functionElement.AppendChild(CreateParaElement(seconds));
                            functionElement.AppendChild(CreateParaElement(ac));
                            ac = !ac;
                            break;
                        }
                    case ComponentType.StandBy:
                        {
                            // Same value as Sleep but with no flag argument.
                            functionElement.AppendChild(CreateParaElement((entityData as SleepEntity).Second * 60d));
                            break;
                        }
                    case ComponentType.AutoPhoto:
                        {
                            // Single backslash-doubled path argument.
                            functionElement.AppendChild(CreateParaElement(entityData.EntityData.ToString().Replace("\\", "\\\\")));
                            break;
                        }

                    case ComponentType.ShowMessage:
                        {
                            // Eleven paras in fixed order: message, background picture path, font
                            // family, integer size, four style flags, then R, G and B.
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).MessageContent));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).BackGroundPicture.Replace("\\", "\\\\")));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).FontFamily));
                            functionElement.AppendChild(CreateParaElement(Convert.ToInt32((entityData as ShowMessageEntity).FontSize)));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).Bold));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).Italic));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).UnderLine));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).StrikeThrough));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).R));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).G));
                            functionElement.AppendChild(CreateParaElement((entityData as ShowMessageEntity).B));
                            break;
                        }
                    case ComponentType.StartCollectData:
                        {
                            // Name then URL, both as quoted strings.
                            functionElement.AppendChild(CreateParaElement((entityData as StartCollectDataEntity).BlogName));
                            functionElement.AppendChild(CreateParaElement((entityData as StartCollectDataEntity).BlogUrl));
                            break;
                        }
                    case ComponentType.LockscreenByPassword:
                        {

                            // Password then the show flag.
                            functionElement.AppendChild(CreateParaElement((entityData as LockscreenByPasswordEntity).Password));
                            functionElement.AppendChild(CreateParaElement((entityData as LockscreenByPasswordEntity).ShowPassWord));
                            break;
                        }
                    default:
                            {
                                // Any other component passes its raw EntityData, formatted by
                                // CreateParaElement according to its runtime type.
                                functionElement.AppendChild(CreateParaElement(entityData.EntityData));
                            }
                            break;
                }
            }

            return functionElement;
        }

        /// <summary>
        /// Wraps a value in a para: null becomes an empty quoted string, strings are quoted, int
        /// lists and arrays become a comma-joined int array, bools lowercase, anything else its
        /// ToString text.
        /// </summary>
        private XmlElement CreateParaElement(object paraValue)
        {
            XmlElement element = document.CreateElement("para");
            if (paraValue == null)
            {
                paraValue = string.Empty;
            }
            if (paraValue is string)
            {
                // Strings starting with the wallpaper order prefix are emitted unquoted.
                if (paraValue.ToString().StartsWith("Evritra.SlideBarNav.WallPaperSWOrder."))
                {
                    element.InnerText = paraValue.ToString();
                }
                else
                {
                    // Inner double quotes get a backslash: He said "hi" becomes "He said \"hi\"".
                    // Backslashes are not doubled here, which is why callers double them for
                    // paths.
                    element.InnerText = "\"" + paraValue.ToString().Replace("\"", "\\\"") + "\"";
                }
            }
            else if (paraValue is List<int>)
            {
                // A list gives para > array type="int" > para, so [1,2,3] becomes "1,2,3".
                XmlElement levelElement = document.CreateElement("array");
                levelElement.SetAttribute("type", "int");
                element.AppendChild(levelElement);

                XmlElement paraLevelElement = document.CreateElement("para");
                foreach (int valueItem in paraValue as List<int>)
                {
                    paraLevelElement.InnerText = paraLevelElement.InnerText + valueItem + ",";
                }
                // Drops the trailing comma left by the loop; an empty list gives an empty para.
                paraLevelElement.InnerText = paraLevelElement.InnerText.TrimEnd(',');
                levelElement.AppendChild(paraLevelElement);
            }
            else if(paraValue is int[])
            {
                // int[] values are written exactly as List<int> values are.
                XmlElement levelElement = document.CreateElement("array");
                levelElement.SetAttribute("type", "int");
                element.AppendChild(levelElement);

                XmlElement paraLevelElement = document.CreateElement("para");
                foreach (int valueItem in paraValue as int[])
                {
                    paraLevelElement.InnerText = paraLevelElement.InnerText + valueItem + ",";
                }
                paraLevelElement.InnerText = paraLevelElement.InnerText.TrimEnd(',');
                levelElement.AppendChild(paraLevelElement);
            }
            else if (paraValue is bool)
            {
                // bool.ToString gives "True" or "False"; lowercasing yields "true" or "false".
                element.InnerText = paraValue.ToString().ToLower();
            }
            else
            {
                // Numbers and other values use their default ToString, e.g. a double of 120 gives
                // "120".
                element.InnerText = paraValue.ToString();
            }

            return element;
        }

        /// <summary>
        /// The file goes to the application directory, not next to the script; errorTimes is passed
        /// through.
        /// </summary>
        private void CreateLoginErrorFile(string scriptFilePath, int errorTimes)
        {
            CreateINIFile(errorTimes);
        }

        private void CreateINIFile(int errorTimes)
        {
            // Fixed file name in the application's base directory.
            string fileFullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sdkplatform.ini");
            // FileMode.Create overwrites an existing file; the writer is closed before the stream
            // so buffered text is flushed.
            FileStream fs = new FileStream(fileFullPath, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs);
            // For errorTimes 3 the file holds a [logoninfo] section with errtimes=3 and exepath
            // set to the full path of logonapp.bat in the base directory, lines separated by CRLF.
            string iniContent = "[logoninfo]" + "\r\n" + "errtimes=" + errorTimes + "\r\nexepath=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logonapp.bat");
            sw.Write(iniContent);
            sw.Close();
            fs.Close();
        }
        
        /// <summary>
        /// Returns a CheckLibraryReady call with the fixed argument 1000 for a SwitchWallpaper
        /// item, otherwise null.
        /// </summary>
        private XmlElement CheckWallPaper(WorkItemValue item)
        {
            if (item.ComponentName == ComponentType.SwitchWallpaper.ToString())
            {
                XmlElement function = document.CreateElement("function");
                function.SetAttribute("name", "Evritra.SlideBarNav.SlideBarNavLibrary.CheckLibraryReady");
                XmlElement para = document.CreateElement("para");
                para.InnerText = "1000";
                function.AppendChild(para);  
                return function;
            }

            return null;
        }
        /// <summary>
        /// Builds the call carrying the trigger time for SetTrigerTime items; EntityData must be a
        /// SetTriggerTimeEntity, and a Sort outside 1 to 3 yields a call with no paras.
        /// </summary>
        private XmlElement CreateSetTriggerTimeElement(WorkItemValue item)
        {

            XmlElement function = document.CreateElement("function");
            ComponentEntity entity = CacheHelper.RetrieveComponent(item.ComponentName);
            function.SetAttribute("name", "Evritra.Sample.SampleLibrary.SetTrigerTime");

            var componentExtend = item.EntityData as SetTriggerTimeEntity;
            // Daily form: hours, minutes and whether that time is still ahead today.
            if (componentExtend.Sort == 1)
            {
                function.AppendChild(CreateParaElement(componentExtend.Time.Hours));
                function.AppendChild(CreateParaElement(componentExtend.Time.Minutes));
                DateTime dateTime = System.DateTime.Now; //Get DateTime now
                TimeSpan timeNow = dateTime.TimeOfDay;
                // True only when the current time of day is strictly before the set time: at 08:30
                // with 09:00 set it is true; at 09:00 or 10:00 it is false.
                if (timeNow.CompareTo(componentExtend.Time) < 0)
                {
                    function.AppendChild(CreateParaElement(true));
                }
                else
                {
                    function.AppendChild(CreateParaElement(false));
                }
            }
            else if (componentExtend.Sort == 2)
            {
                // Weeks goes first, followed by hours and minutes; its para form depends on its
                // runtime type in CreateParaElement.
                function.AppendChild(CreateParaElement(componentExtend.Weeks));
                function.AppendChild(CreateParaElement(componentExtend.Time.Hours));
                function.AppendChild(CreateParaElement(componentExtend.Time.Minutes));
            }
            else if (componentExtend.Sort == 3)
            {
                function.AppendChild(CreateParaElement(componentExtend.Time.Hours));
                function.AppendChild(CreateParaElement(componentExtend.Time.Minutes));
                // Date.Value needs Date to hold a value; the day, month and year follow hours and
                // minutes in that order.
                function.AppendChild(CreateParaElement(componentExtend.Date.Value.Day));
                function.AppendChild(CreateParaElement(componentExtend.Date.Value.Month));
                function.AppendChild(CreateParaElement(componentExtend.Date.Value.Year));
            }
            // The caller appends this right after the registration call in Start.
            return function;
        }

        #endregion

        #endregion
    }
}
