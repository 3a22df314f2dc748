/*
 * Serializable snapshot of a work item on the canvas: id, component name, position, connector stub
 * index, entity data and child values. PasteCommand walks this tree recursively to shift positions
 * and replace ids.
 */
using Evritra.Briratec.DIY.SpreadControlUnits;
using Evritra.Briratec.DIY.Utilities;
using Evritra.Briratec.Entity;
using Evritra.Briratec.Entity.Enums;
using System;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class WorkItemValue:ICloneable
    {
        public string ComponentID { get; set; }

        public string ComponentName { get; set; }

        public SpreadUnitEntitiesBase EntityData { get; set; }

        public double Left { get; set; }

        public double Top { get; set; }

        public int ConnectorStubIndex { get; set; }

        public List<WorkItemValue> WorkItemList { get; set; }

        #region ICloneable Members

        public object Clone()
        {
            // A null EntityData stays null; otherwise it is rebuilt through EntityHelper's
            // BinarySerialize and BinaryDeserialize instead of the reference being reused.
            return new WorkItemValue() { ComponentID = ComponentID, ComponentName = ComponentName, Left = Left, Top = Top, ConnectorStubIndex = ConnectorStubIndex, EntityData = EntityData == null ? null : EntityHelper.BinaryDeserialize<SpreadUnitEntitiesBase>(EntityHelper.BinarySerialize(EntityData)), WorkItemList = WorkItemList.Clone() };
        }

        #endregion
    }
}
