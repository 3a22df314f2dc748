/*
 * Keeps shared static component lookup data: a dictionary of component entities keyed by name and
 * a list of groups, both assigned from outside. RetrieveComponent reads the dictionary and throws
 * a plain Exception when the name is absent.
 */
using Evritra.Briratec.DIY;
using System;
using System.Collections.Generic;

namespace Evritra.Briratec.Common
{
    public static class CacheHelper
    {
        public static Dictionary<string, ComponentEntity> ComponentsCache
        {
            get;
            set;
        }

        public static List<ComponentGroup> ComponentsGroup
        {
            get;
            set;
        }

        public static ComponentEntity RetrieveComponent(string componentName)
        {           
            ComponentEntity componentEntity;
            // ComponentsCache must be assigned before this call, or TryGetValue runs on null and
            // throws; a null componentName makes the dictionary throw ArgumentNullException.
            if (ComponentsCache.TryGetValue(componentName, out componentEntity))
            {
                return componentEntity;
            }
            else
            {
                throw new Exception("没有对应的部件");
            }
        }
    }
}
