/*
 * Plain data pairing an action name and a trigger name with a string value.
 */
namespace Evritra.Briratec.DIY
{
    public class ActionParamEntity
    {
        public string ActionName { get; set; }

        public string TriggerName { get; set; }

        public string Value { get; set; }
    }
}
