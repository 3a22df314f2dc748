/*
 * An Image used as a toolbox tile that carries a component entity and its XAML. Clone builds a new
 * tile that copies the XAML, component, hit-test setting, tooltip and image source. When the
 * source tile sits inside a ToolboxItem template, Clone also writes that item's enabled state onto
 * the component.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using Evritra.Briratec.DIY;
using Evritra.Briratec.Entity;


namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// 功能强化的元素
    /// </summary>
    [Serializable]
    public class DragElementExt : Image, IDragElementExt, ICloneable
    {
        public DragElementExt()
        {
           
        }

        /// <summary>
        /// 具体组件的数据
        /// </summary>
        public ComponentEntity Component;

        /// <summary>
        /// xaml
        /// </summary>
        public string Xaml { get; set; }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            DragElementExt dragE = new DragElementExt();

            dragE.Xaml = this.Xaml;
            dragE.Component = this.Component;
            dragE.IsHitTestVisible = this.IsHitTestVisible;
            dragE.ToolTip = this.ToolTip;
            dragE.Source = this.Source;

            // Only a tile shown inside an item container's ContentPresenter has a ToolboxItem as
            // templated parent. A tile that is not in such a container skips the enabled-state
            // copy.
            ContentPresenter cp = VisualTreeHelper.GetParent(this) as ContentPresenter;
            if (cp != null)
            {
                ToolboxItem tbi = cp.TemplatedParent as ToolboxItem;
                dragE.Component.ComponentItem.IsEnable = tbi.IsEnabled;
            }

            RenderOptions.SetBitmapScalingMode(dragE, BitmapScalingMode.NearestNeighbor);

            return dragE;
        }
    }
}
