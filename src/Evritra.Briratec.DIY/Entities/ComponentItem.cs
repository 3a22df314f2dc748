/*
 * Serializable static description of a component. ComponentEntity reads its element type, name,
 * background and connector visibility to compute display properties, and copies every property
 * here when cloning.
 */
using Evritra.Briratec.Entity.Enums;
using System;

namespace Evritra.Briratec.DIY
{
    [Serializable]
    public class ComponentItem
    {
        public string ComponentName { get; set; }

        public ElementType ElementType { get; set; }

        public string ComponentBackground { get; set; }

        public string LibraryName { get; set; }

        public string Reference { get; set; }

        public bool IsUsing { get; set; }
        /// <summary>
        /// Components are enabled unless this is set to false.
        /// </summary>
        private bool isEnable = true;

        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; }
        }

        public string ToolTip { get; set; }

        public string ToolTipSoftSupport { get; set; }

        public string ToolTipLoginValidation { get; set; }

        public string DependecySoftware { get; set; }

        public bool IsLoginRelated { get; set; }

        public string ComponentKeyword { get; set; }

        public bool? InputConnectorVisibility { get; set; }

        /// <summary>
        /// Null means not specified; ComponentEntity treats a null output visibility as visible.
        /// </summary>
        public bool? OutputConnectorVisibility { get; set; }
    }
}
