/*
 * Serializable extension data for a component: title, a multiple flag and a data type.
 */
using System;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class ComponentExtention
    {
        public string Title { get; set; }

        public bool IsMultiple { get; set; }

        public DataType DataType { get; set; }
    }
}
