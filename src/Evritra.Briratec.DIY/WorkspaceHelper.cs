/*
 * Provides static helpers for the workspace canvas: linking and unlinking connector stubs,
 * removing nested components while collecting undo commands, and turning connected work items into
 * a tree of WorkItemValue records. CreateWorkItemValueList first picks one head per connected
 * chain through RetrieveHeadList and RecFindListHead. TraversingComponent then walks the output
 * connections from each head and nests every selected item it reaches. SaveWorkItemAttachment
 * walks such a tree to copy the referenced files into the temp folder and collect them.
 * UpdateWorkItemAttachment walks the same tree and rewrites those file references in place. Work
 * items are matched by ComponentID throughout, and component kinds by comparing ComponentName with
 * ComponentType names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DeskTop.Common.Utilities;
using Evritra.Briratec.DIY.Commands;
using Evritra.Briratec.DIY.Controls;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.Entity;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Provide methods for Workspace class to reduce its complexity.
    /// </summary>
	public static class WorkspaceHelper
	{
        /// <summary>
        /// Link two connector stubs and add connection to the canvas.
        /// </summary>
        /// <param name="sinkConnectorStub">The first connector stub</param>
        /// <param name="sourceConnectorStub">The second connector stub</param>
        /// <param name="canvas">the canvas which contain the two connector stubs</param>
        public static void AddConnection(ConnectorStub sinkConnectorStub, ConnectorStub sourceConnectorStub, WorkaroundCanvas canvas)
        {
            // When ValidateConnection rejects the pair, nothing changes on the canvas or on either
            // work item.
            if (ValidateConnectionHelper.ValidateConnection(sinkConnectorStub, sourceConnectorStub))
            {
                var connection = new DualConnection(sourceConnectorStub, sinkConnectorStub);

                // Inserting at index 1 needs the canvas to already hold at least one child, or the
                // insert throws; the z-index set next lifts the connection above children with a
                // lower z-index, whatever its position in the collection.
                canvas.Children.Insert(1, connection);
                Panel.SetZIndex(connection, Int16.MaxValue);

                //Play wave effect
                sourceConnectorStub.BeginWaveAnimation(true);
                sinkConnectorStub.BeginWaveAnimation(true);

                sourceConnectorStub.ParentWorkItem.ConnectionState = ConnectionType.Connect;
                sinkConnectorStub.ParentWorkItem.ConnectionState = ConnectionType.Connect;
            }
        }

        /// <summary>
        /// Remove a connection from its linking connector, and remove itself from the canvas.
        /// </summary>
        /// <param name="sinkConnectorStub">The stub in the sink end need to be removed</param>
        /// <param name="sourceConnectorStub">The stub in the source end need to be removed</param>
        public static void RemoveConnection(ConnectorStub sinkConnectorStub, ConnectorStub sourceConnectorStub)
        {
            // The lookup starts from the source side; if the two stubs are not linked, nothing
            // happens, not even the animation change.
            var connection = sourceConnectorStub.FindConnectionWith(sinkConnectorStub);
            if(connection != null)
            {
                // Only the sink stub's wave animation is switched off here, while the source stub
                // is handed to AnnounceToBeRemoved.
                sinkConnectorStub.BeginWaveAnimation(false);
                connection.AnnounceToBeRemoved(sourceConnectorStub);
            }
        }
        /// <summary>
        /// Remove the workitems recursively with the workitemvalue.
        /// </summary>
        /// <param name="list">The WorkIteValue list</param>
        /// <param name="canvas">The canvas</param>
        /// <returns>The removals, the last first; undoing them in this order puts back the very items with their connections</returns>
        public static List<IActionCommand> RemoveComponentRec(List<WorkItemValue> list, WorkaroundCanvas canvas)
        {
            List<IActionCommand> removals = new List<IActionCommand>();
            foreach (WorkItemValue workItemValue in list)
            {
                IActionCommand removal = canvas.RemoveComponent(workItemValue.ComponentID);
                // Each removal is put at the front, so the list ends up in reverse removal order;
                // a null result adds nothing, but the children are still removed.
                if (removal != null) removals.Insert(0, removal);
                // Children are removed after their parent, to any depth, and the child list
                // (already reversed) is prepended whole. Example: parent A with child B, then
                // sibling C, gives [C, B, A].
                removals.InsertRange(0, RemoveComponentRec(workItemValue.WorkItemList, canvas));
            }
            return removals;
        }

        /// <summary>
        /// Retrieve the head list of workitem list
        /// </summary>
        /// <param name="items">The workitems</param>
        /// <returns>A list of head work items</returns>
		public static IEnumerable<WorkItem> RetrieveHeadList(List<WorkItem> items)
		{
		    // headList only records heads already yielded, so a chain reached through several of
		    // its members is returned once. Because this is an iterator, nothing runs until the
		    // caller enumerates, and headList starts empty on every enumeration.
		    List<WorkItem> headList = new List<WorkItem>();

            foreach (var item in items)
            {
                if(item.HasConnection)
                {
                    //The workitem which has started new sub tree has been find
                    var startWorkItem = RecFindListHead(item, items);

                    // Example: for a chain A→B→C and a lone D, in that order, A yields A, B and C
                    // both resolve to A and are skipped, and D is yielded directly without any
                    // head search or duplicate check.
                    if(headList.Count(i=>i.ComponentID==startWorkItem.ComponentID)>0)
                        continue;

                    headList.Add(startWorkItem);
                    
                    yield return startWorkItem;
                }
                else
                yield return item;
            }
		}

        /// <summary>
        /// From item searching in input connection recusively and find the head item.
        /// </summary>
        /// <param name="item">The searching start item</param>
        /// <param name="items">All the saved item in canvas</param>
        /// <returns>The list head item</returns>
        private static WorkItem RecFindListHead(WorkItem item, List<WorkItem> items)
        {
            WorkItem startWorkItem;

            // Only the first connection on the input stub is followed: the loop body returns on
            // its first pass, so any further input connections are ignored.
            foreach (var conn in item.InputConnectorStub.Connections)
            {
                ConnectorStub sourceStub = null;

                // A connection may list this item's input stub as either Source or Sink, so the
                // other end is whichever side is not that stub.
                if (conn.Source == item.InputConnectorStub)
                {
                    sourceStub = conn.Sink;
                }
                else
                {
                    sourceStub = conn.Source;
                }
                

                var parentItem = sourceStub.ParentWorkItem;

                // The walk stops at the first predecessor missing from items, and the current item
                // becomes the head even if the chain goes on outside the list. For example, with
                // items {B, C} from A→B→C, C resolves to B.
                if (items.Count(i => i.ComponentID == parentItem.ComponentID) > 0)
                {
                    startWorkItem = RecFindListHead(parentItem, items);
                }
                else
                    startWorkItem = item;

                return startWorkItem;
            }

            // An item with no input connections is its own head.
            return item;
        }

        /// <summary>
        /// Create a list of WorkItemValues with a list of work items.
        /// </summary>
        /// <param name="items">The ldes workitemlist</param>
        /// <returns>New workitemvaluelist</returns>
        public static List<WorkItemValue> CreateWorkItemValueList(List<WorkItem> items)
        {
            List<WorkItemValue> workItemValueList = new List<WorkItemValue>();
            // Each head produces its own subtree, and the subtrees are appended in the order the
            // heads are yielded.
            foreach (var workItem in RetrieveHeadList(items))
            {
                List<WorkItemValue> list = new List<WorkItemValue>();
                TraversingComponent(workItem, list, items);
                workItemValueList.AddRange(list);
            }
            return workItemValueList;
        }           
            
        /// <summary>
        /// Appends to list the records for item, with the records for every item reachable through
        /// its outputs nested in each record's WorkItemList. Recursion stops at items whose
        /// ComponentID is not in selectedList. No visited set is kept, so an item reachable from
        /// two outputs is recorded under each.
        /// </summary>
        public static void TraversingComponent(WorkItem item, List<WorkItemValue> list,List<WorkItem> selectedList)
        {
            if (selectedList.Count(i => i.ComponentID == item.ComponentID) <= 0)
            {
                return;
            }

            if (item.Component.HasExtentionPopup)
            {
                // An item with an extension popup yields one record per output extension stub. All
                // of these records share its ComponentID, but each carries that stub's EntityData
                // and SerialIndex, and the items linked to that stub are nested under it.
                foreach (ConnectorStub conn in item.OutputExtentionConnectorStubList)
                {
                    WorkItemValue workItemValue = CreateWorkItemValue(conn,item);
                    list.Add(workItemValue);
                    foreach (ConnectorStub stub in conn.PairConnectorStubs)
                    {
                        WorkItem connectItem = stub.ParentWorkItem;
                        TraversingComponent(connectItem, workItemValue.WorkItemList,selectedList);
                    }                   
                }
            }
            else
            {
                // Otherwise a single record comes from the ordinary output stub, and every item
                // paired with that stub becomes its child.
                WorkItemValue workItemValue = CreateWorkItemValue(item.OutputConnectorStub, item);
                list.Add(workItemValue);
                foreach (ConnectorStub stub in item.OutputConnectorStub.PairConnectorStubs)
                {
                    WorkItem connectItem = stub.ParentWorkItem;
                    TraversingComponent(connectItem, workItemValue.WorkItemList, selectedList);
                }
            }
        }

        private static WorkItemValue CreateWorkItemValue(ConnectorStub stub,WorkItem item)
        {
            // ComponentName holds the enum name of the component type, which is the string the
            // attachment methods compare against.
            WorkItemValue value = new WorkItemValue
            {
                ComponentName = item.Component.ComponentType.ToString(),
                Left = item.Left,
                Top = item.Top,
                WorkItemList = new List<WorkItemValue>()
            }; 
            value.ComponentID = item.ComponentID;
            // With a null stub, the record leaves EntityData and ConnectorStubIndex unset.
            if (stub != null)
            {
                value.EntityData = stub.EntityData;
                value.ConnectorStubIndex = stub.SerialIndex;
            }
            return value;
        }

        /// <summary>
        /// Gets the dest file name.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <returns></returns>
        private static string GetDestFileName(string sourceFileName)
        {
            // The target keeps only the file name and sits directly in TempFilePath. For example,
            // x\a.png is copied to a.png under TempFilePath, while a file already in that folder
            // is returned without copying.
            string fileName = Path.GetFileName(sourceFileName);
            string zipFileName = Path.Combine(CommonPath.TempFilePath, fileName);
            if (Path.GetDirectoryName(sourceFileName) != Path.GetDirectoryName(zipFileName))
            {
                FileSystemHelper.CopyFile(sourceFileName, zipFileName);
            }
            return zipFileName;
        }

        /// <summary>
        /// Gets the full name of the file.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <returns></returns>
        private static string GetFullFileName(string sourceFileName)
        {
            string fileName = Path.GetFileName(sourceFileName);
            // The file name is joined to ProjectPath and then to TempFilePath, giving
            // TempFilePath\ProjectPath\name; if ProjectPath is rooted, Path.Combine drops
            // TempFilePath.
            fileName = Path.Combine(CommonValues.ProjectPath, fileName); 
            return Path.Combine(CommonPath.TempFilePath,fileName);
        }

        /// <summary>
        /// Copy the attachment files to temp folder
        /// </summary>
        /// <param name="listItems"></param>
        /// <param name="listFiles"></param>
        public static void SaveWorkItemAttachment(List<WorkItemValue> listItems,List<FileInfo> listFiles)
        {
            foreach (WorkItemValue workItemValue in listItems)
            {
                // The branches are exclusive and are chosen by name string; a kind outside these
                // four contributes no file, but its children are still visited.
                if (workItemValue.ComponentName == ComponentType.ReceiveAttachment.ToString())//receivemeassage copy
                {
                    // For this kind the path is the string form of EntityData.EntityData, so both
                    // levels must be non-null.
                    if (!string.IsNullOrEmpty(workItemValue.EntityData.EntityData.ToString()))
                    {
                        // GetDestFileName copies the file before the FileInfo is built, so the
                        // list points at the temp copy rather than the original.
                        listFiles.Add(new FileInfo(GetDestFileName(workItemValue.EntityData.EntityData.ToString())));
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.SendMail.ToString())//sendmail copy
                {
                    SendMailEntity sendMailEntity = workItemValue.EntityData as SendMailEntity;
                    if (sendMailEntity != null)
                    {
                        if (!string.IsNullOrEmpty(sendMailEntity.AttchmentLocation))
                        {
                            listFiles.Add(new FileInfo(GetDestFileName(sendMailEntity.AttchmentLocation)));
                        }
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.ShowMessage.ToString())//showmessageform copy
                {
                    ShowMessageEntity showMessageEntity = workItemValue.EntityData as ShowMessageEntity;
                    if (showMessageEntity != null)
                    {
                        if (!string.IsNullOrEmpty(showMessageEntity.BackGroundPicture))
                        {
                            listFiles.Add(new FileInfo(GetDestFileName(showMessageEntity.BackGroundPicture)));
                        }
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.SwitchWallpaper.ToString())//switchwallpaper copy
                {
                    SwitchWallpaperEnity switchWallpaperEnity = workItemValue.EntityData as SwitchWallpaperEnity;
                    if (switchWallpaperEnity != null)
                    {
                        // Wallpaper records whose Sort equals 1 contribute no file;
                        // UpdateWorkItemAttachment applies the same test, so both walks cover the
                        // same paths.
                        if (switchWallpaperEnity.Sort != 1)
                        {
                            if (!string.IsNullOrEmpty(switchWallpaperEnity.ImageFilePath))
                            {
                                listFiles.Add(new FileInfo(GetDestFileName(switchWallpaperEnity.ImageFilePath)));
                            }
                        }
                    }
                }
                // Recursing into every record's children gathers files from the whole tree;
                // listFiles is shared across all levels and can receive the same path more than
                // once.
                SaveWorkItemAttachment(workItemValue.WorkItemList, listFiles);
            }
        }

        /// <summary>
        /// Update the full path of the attachment files
        /// </summary>
        /// <param name="listItems"></param>
        public static void UpdateWorkItemAttachment(List<WorkItemValue> listItems)
        {
            // This mirrors SaveWorkItemAttachment branch for branch, but copies nothing; instead
            // it replaces each non-empty path in place with the location from GetFullFileName,
            // keeping only the original file name.
            foreach (WorkItemValue workItemValue in listItems)
            {
                if (workItemValue.ComponentName == ComponentType.ReceiveAttachment.ToString())//receivemeassage update
                {
                    string fielName = workItemValue.EntityData.EntityData.ToString();
                    if (!string.IsNullOrEmpty(fielName))
                    {
                        // The value becomes the new path string, whatever type
                        // EntityData.EntityData held before.
                        workItemValue.EntityData.EntityData = GetFullFileName(fielName);
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.SendMail.ToString())//sendmail update
                {
                    SendMailEntity sendMailEntity = workItemValue.EntityData as SendMailEntity;
                    if (sendMailEntity != null)
                    {
                        string fielName = sendMailEntity.AttchmentLocation;
                        if (!string.IsNullOrEmpty(fielName))
                        {
                            sendMailEntity.AttchmentLocation = GetFullFileName(fielName);
                        }
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.ShowMessage.ToString())//showmessageform update
                {
                    ShowMessageEntity showMessageEntity = workItemValue.EntityData as ShowMessageEntity;
                    if (showMessageEntity != null)
                    {
                        string fielName = showMessageEntity.BackGroundPicture;
                        if (!string.IsNullOrEmpty(fielName))
                        {
                            showMessageEntity.BackGroundPicture = GetFullFileName(fielName);
                        }
                    }
                }
                else if (workItemValue.ComponentName == ComponentType.SwitchWallpaper.ToString())//switchwallpaper update
                {
                    SwitchWallpaperEnity switchWallpaperEnity = workItemValue.EntityData as SwitchWallpaperEnity;
                    if (switchWallpaperEnity != null)
                    {
                        if (switchWallpaperEnity.Sort != 1)
                        {
                            string fielName = switchWallpaperEnity.ImageFilePath;
                            if (!string.IsNullOrEmpty(fielName) )
                            {
                                switchWallpaperEnity.ImageFilePath = GetFullFileName(fielName);
                            }
                        }
                    }
                }
                // Children are updated after their parent, to any depth.
                UpdateWorkItemAttachment(workItemValue.WorkItemList);
            }
        }
    }

}
