/*
 * Plain data for a component group: a name, an icon image path and an identifier.
 */
namespace Evritra.Briratec.DIY
{
    public class ComponentGroup
    {
        public string GroupName { get; set; }

        public string IconImagePath { get; set; }

        public string GroupID { get; set; }

    }
}
