/*
 * Keeps one static list of navbar entries shared by all callers, and switches on or off the
 * enabled flag of the entry whose type is Delete. Both methods scan the list in order and stop at
 * the first Delete entry, so any later Delete entries keep their state.
 */
using System;
using System.Collections.Generic;
using Evritra.Briratec.DIYBusiness.Entity;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.Entity;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Evritra.Briratec.DIY.Cache
{
    public class MenuItemCollectionController
    {
        /// <summary>
        /// Must be assigned before EnableDelete or DisableDelete runs, because both loop over it
        /// directly.
        /// </summary>
        public static List<NavbarEntity> List { get; set; }

        public static void EnableDelete()
        {
            foreach (NavbarEntity en in List)
            {
                if (en.Type == EditMenuItem.Delete)
                {
                    en.IsEnable = true;
                    break;
                }
            }
        }

        public static void DisableDelete()
        {
            foreach (NavbarEntity en in List)
            {
                if (en.Type == EditMenuItem.Delete)
                {
                    en.IsEnable = false;
                    break;
                }
            }
        }

    }
}
