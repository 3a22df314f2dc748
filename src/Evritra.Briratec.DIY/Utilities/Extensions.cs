/*
 * Reflection helpers that read non-public instance members, a dispatcher helper that defers a
 * callback to Loaded priority, and a copy helper for lists of work item values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Evritra.Briratec.DIY.Controls;
using System.Windows;
using System.Windows.Threading;

namespace Evritra.Briratec.DIY.Utilities
{
    public static class Extensions
    {

        /// <summary>
        /// Looks the member up on the object's runtime type only, so private members declared on a
        /// base class are not found. A missing name leaves the info null and the call throws, and a
        /// wrong T throws on the cast.
        /// </summary>
        public static T GetPrivateProperty<T>(this object instance, string propertyname)
        {
            BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
            Type type = instance.GetType();
            PropertyInfo propertyInfo = type.GetProperty(propertyname, flag);
            return (T)propertyInfo.GetValue(instance, null);
        }

        public static T GetPrivateField<T>(this object instance, string fieldname)
        {
            BindingFlags flag = BindingFlags.NonPublic | BindingFlags.Instance;
            Type type = instance.GetType();
            FieldInfo propertyInfo = type.GetField(fieldname, flag);
            return (T)propertyInfo.GetValue(instance);
        }

        public static PropertyInfo GetPrivateProperty(this object obj, string name)
        {
            return obj.GetType().GetProperty(name,
            BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
        }


        /// <summary>
        /// 在指定控件的Loaded之后执行
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="action"></param>
        public static void InvokeWhenLoaded<T>(this T obj, Action<WorkItem, WorkItem, int> action,
                                                        params object[] args) where T : DependencyObject
        {
            // BeginInvoke returns at once. The action runs later on the object's dispatcher at
            // Loaded priority with args, which must match WorkItem, WorkItem, int.
            obj.Dispatcher.BeginInvoke(action, DispatcherPriority.Loaded, args);
        }

        /// <summary>
        /// Deep copy of the work item values.
        /// </summary>
        public static List<WorkItemValue> Clone(this List<WorkItemValue> list)
        {
            // Builds a new list whose entries are the results of each item's Clone().
            return list.Select(item => (WorkItemValue)item.Clone()).ToList();
        }
    }
}
