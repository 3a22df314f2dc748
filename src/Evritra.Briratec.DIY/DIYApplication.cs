/*
 * Loads the DIY component catalogue from an application resource into shared caches, and holds
 * item layout constants and a global item counter. Init must run before anything reads
 * CacheHelper.ComponentsCache or CacheHelper.ComponentsGroup, because InitComponentsCache is what
 * fills them.
 */
using System.IO;
using System.Windows;
using Evritra.Briratec.Common;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.Entity;

namespace Evritra.Briratec.DIY
{
    public static class DIYApplication
    {
        /// <summary>
        /// Item 宽度
        /// </summary>
        public const double ITEMWIDTHSIZE = 86;
        /// <summary>
        /// Item 高度
        /// </summary>
        public const double ITEMHEIGHTSIZE = 86;
        public const double BLOCKTOOLBOXITEMOPACITY = 0.5;
        public const double ALLOWTOOLBOXITEMOPACITY = 1;
        private static int itemIndex = 0;
        /// <summary>
        /// The getter wraps the counter back to 0 once it has reached int.MaxValue, so ItemIndex++
        /// never overflows: from int.MaxValue - 1 the increment stores int.MaxValue, and the next
        /// read returns 0. The setter stores any value without checks.
        /// </summary>
        public static int ItemIndex
        {
            get
            {
                if (itemIndex == int.MaxValue) itemIndex = 0;

                return itemIndex;
            }
            set
            {
                itemIndex = value;
            }
        }
        public static bool IsAllowSelect=true;

        public static void Init()
        {
            //加载组件资源
            InitComponentsCache();
        }

        /// <summary>
        /// 初始化组件的资源
        /// </summary>
        private static void InitComponentsCache()
        {
            using (
                Stream sr =
                    Application.GetResourceStream(new System.Uri(CommonPath.ComponentSourceFile,
                                                                 System.UriKind.RelativeOrAbsolute)).Stream)
            {
                var source = sr;

                System.Collections.Generic.Dictionary<string, ComponentEntity> components;
                System.Collections.Generic.List<ComponentGroup> componentGroups;
                // The component dictionary and the group list come from one parse of the resource,
                // and the two cache references are replaced, not merged.
                XMLDataHelper.LoadComponentsData(source, out components, out componentGroups);
                CacheHelper.ComponentsCache = components;
                CacheHelper.ComponentsGroup = componentGroups;
                sr.Close();
            }
        }
    }
}
