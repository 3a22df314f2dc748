using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;

namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// Toolbox
    /// </summary>
    public class Toolbox : ItemsControl
    {
        private Size _itemSize	= new Size(1, 1);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is RIC exist.
        /// </summary>
        /// <value><c>true</c> if this instance is RIC exist; otherwise, <c>false</c>.</value>
        public bool IsRICExist { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is EM exist.
        /// </summary>
        /// <value><c>true</c> if this instance is EM exist; otherwise, <c>false</c>.</value>
        public bool IsEMExist { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is muti media exist.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is muti media exist; otherwise, <c>false</c>.
        /// </value>
        public bool IsMutiMediaExist { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="Toolbox"/> class.
        /// </summary>
        public Toolbox()
        {
            // The registry is probed once, at construction, so the three Is…Exist flags show what
            // was installed when this toolbox was created. Later installs are not seen.
            GetDependecySoftRegistry();
        }

        /// <summary>
        /// Gets or sets the size of the item.
        /// </summary>
        /// <value>The size of the item.</value>
        public Size ItemSize
        {
            get { return this._itemSize; }
            set
            {
                this._itemSize = value;
            }
        }

        /// <summary>
        /// Gets the container for item override.
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            // Items that are not ToolboxItem get a new ToolboxItem as their container.
            return (new ToolboxItem());
        }

        /// <summary>
        /// Determines whether [is item its own container override] [the specified item].
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///     <c>true</c> if [is item its own container override] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return (item is ToolboxItem);
        }

        /// <summary>
        /// Measures the override.
        /// </summary>
        /// <param name="constraint">The constraint.</param>
        /// <returns></returns>
        protected override System.Windows.Size MeasureOverride(System.Windows.Size constraint)
        {
            System.Windows.Size result = base.MeasureOverride(constraint);
            return result;
        }

        /// <summary>
        /// 查找满足条件的项
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public IEnumerable<DragElementExt> FindToolboxItems(string condition)
        {          
            // ItemsSource must be a List<DragElementExt>. Any other source makes listDrag null,
            // and the query then throws when it is enumerated.
            List<DragElementExt> listDrag = this.ItemsSource as List<DragElementExt>;

            // The match is a case-insensitive substring search on ComponentKeyword, so an empty
            // condition matches every item. The query is deferred: it reads the list when
            // enumerated, not when this method returns.
            var drags = from item in listDrag where item.Component.ComponentItem.ComponentKeyword.ToLower().Contains(condition.ToLower()) select item;
            return drags;
        }

        /// <summary>
        /// 默认显示所有组件
        /// </summary>
        public bool IsShowSpecifiedItem
        {
            get 
            { 
                List<DragElementExt> listDrag = this.ItemsSource as List<DragElementExt>;
                // TrueForAll returns true for an empty list.
                return listDrag.TrueForAll(i => i.IsEnabled == true);
            }
        }

        /// <summary>
        /// 根据传递的参数，过滤显示组件
        /// </summary>
        /// <param name="isEnabled">首次调用传递false以阻止前次筛选结果（全部设为阻止）</param>
        public void ShowAllToolboxItems(bool isEnabled)
        {
            List<DragElementExt> listDrag = this.ItemsSource as List<DragElementExt>;
            foreach (DragElementExt ext in listDrag)
            {
                // Items whose container has not been generated yet have no ContentPresenter
                // parent. They skip the allow/block step but still get the dependency check below.
                ContentPresenter cp = VisualTreeHelper.GetParent(ext) as ContentPresenter;
                if (cp != null)
                {
                    ToolboxItem tbi = cp.TemplatedParent as ToolboxItem;

                    // An item is allowed only when the caller enables it and its IsUsing flag is
                    // set. Everything else is blocked.
                    if (isEnabled && ext.Component.ComponentItem.IsUsing)
                    {
                        tbi.AllowToolbarItem();
                        ext.ToolTip = ext.Component.ComponentItem.ToolTip;
                    }
                    else
                    {
                        tbi.BlockToolbarItem();

                        // A blocked item gets the login-validation tooltip only when
                        // IsLoginRelated is false. Otherwise its tooltip is left as it was.
                        if (!ext.Component.ComponentItem.IsLoginRelated)
                        {
                            ext.ToolTip = ext.Component.ComponentItem.ToolTipLoginValidation;
                        }
                    }
                }

                // This runs after the allow/block decision. An item whose dependency is missing
                // can stay allowed in this pass, because IsUsing is cleared only now. Its tooltip
                // set above is replaced.
                SetDependencySoft(ext.Component, ext);
            }            
        }

        /// <summary>
        /// DependecySoftware must not be null, because Equals is called on it. "RIC", "EM" and
        /// "OKT" map to IsRICExist, IsEMExist and IsMutiMediaExist. IsUsing is only ever cleared
        /// here, never set back to true.
        /// </summary>
        private void SetDependencySoft(ComponentEntity entity, DragElementExt ext)
        {
            //组课与RIC组件依赖，如果R.I.C.不存在，则不能使用
            if (entity.ComponentItem.DependecySoftware.Equals("RIC") && !IsRICExist)
            {
                ext.ToolTip = entity.ComponentItem.ToolTipSoftSupport;
                ext.Component.ComponentItem.IsUsing = false;
            }

            //组件与EnergyManagement相关性
            if (entity.ComponentItem.DependecySoftware.Equals("EM") && !IsEMExist)
            {
                ext.ToolTip = entity.ComponentItem.ToolTipSoftSupport;
                ext.Component.ComponentItem.IsUsing = false;
            }

            //组件与OnkeyTheater相关性
            if (entity.ComponentItem.DependecySoftware.Equals("OKT") && !IsMutiMediaExist)
            {
                ext.ToolTip = entity.ComponentItem.ToolTipSoftSupport;
                ext.Component.ComponentItem.IsUsing = false;
            }
        }		

        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="componentNames"></param>
        /// <param name="isEnabled"></param>
        public void ShowToolboxItem(string[] componentNames, bool isEnabled)
        {
            // Every item is blocked first, so only the names listed below can end up allowed.
            ShowAllToolboxItems(false);

            foreach (string comName in componentNames)
            {
                // Names with no matching item are ignored, since FindToolboxItem returns null for
                // them.
                ShowToolboxItem(comName, isEnabled);
            }
        }

        /// <summary>
        /// 显示指定的组件
        /// </summary>
        /// <param name="componentName"></param>
        public void ShowToolboxItem(string componentName, bool isEnabled)
        {
            DragElementExt ext;
            ToolboxItem tbi = FindToolboxItem(componentName, out ext);
            if (tbi != null)
            {
                if (isEnabled && ext.Component.ComponentItem.IsUsing)
                {
                    tbi.AllowToolbarItem();
                }
                else
                {
                    tbi.BlockToolbarItem();
                }
            }
        }

        /// <summary>
        /// 查找某项
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        private ToolboxItem FindToolboxItem(string componentName, out DragElementExt ext)
        {
            List<DragElementExt> listDrag = this.ItemsSource as List<DragElementExt>;
            // SingleOrDefault throws if two items share a ComponentName, so names must be unique.
            // An unknown name yields null for both the result and ext.
            ext = listDrag.SingleOrDefault(item => item.Component.ComponentItem.ComponentName == componentName);
            if (ext != null)
            {
                ContentPresenter cp = (VisualTreeHelper.GetParent(ext) as ContentPresenter);
                if (cp != null)
                {
                    return cp.TemplatedParent as ToolboxItem;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找某项
        /// </summary>
        /// <param name="componentName"></param>
        /// <returns></returns>
        public ToolboxItem FindToolboxItem(string componentName)
        {
            List<DragElementExt> listDrag = this.ItemsSource as List<DragElementExt>;
            // Same uniqueness rule as above: a duplicate ComponentName throws.
            DragElementExt ext = listDrag.SingleOrDefault(item => item.Component.ComponentItem.ComponentName == componentName);
            if (ext != null)
            {
                ContentPresenter cp = VisualTreeHelper.GetParent(ext) as ContentPresenter;
                if (cp != null)
                {
                    ToolboxItem tbi = cp.TemplatedParent as ToolboxItem;
                    return tbi;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取组件依赖软件是否存在
        /// </summary>
        private void GetDependecySoftRegistry()
        {
            // The keys are opened read-only and only their presence matters. No values are read.
            Microsoft.Win32.RegistryKey keyRIC = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evritra\R.I.C.", false);
            Microsoft.Win32.RegistryKey keyEM = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evritra\Energy Management", false);
            Microsoft.Win32.RegistryKey keyMutiMedia = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Evritra\Onekey Theater", false);

            // These defaults are always overwritten by the checks below.
            IsEMExist = true;
            IsMutiMediaExist = true;
            IsRICExist = true;

            if (keyRIC != null)
            {
                IsRICExist = true;
                keyRIC.Close();
            }
            else
            {
                IsRICExist = false;
            }
            if (keyEM != null)
            {
                IsEMExist = true;
                keyEM.Close();
            }
            else
            {
                IsEMExist = false;
            }
            if (keyMutiMedia != null)
            {
                IsMutiMediaExist = true;
                keyMutiMedia.Close();
            }
            else
            {
                IsMutiMediaExist = false;
            }
        }
    }
}
