using System.Reflection;

namespace Evritra.Briratec.DIY.Commands
{
    /// <summary>
    /// CommonExtentionCommand
    /// </summary>
    public class CommonExtentionCommand : IActionCommand
    {
        /// <summary>
        /// Gets or sets the before value.
        /// </summary>
        /// <value>
        /// The before value.
        /// </value>
        public object BeforeValue { get; set; }
        /// <summary>
        /// Gets or sets the after value.
        /// </summary>
        /// <value>
        /// The after value.
        /// </value>
        public object AfterValue { get; set; }
        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        public string FieldName { get; set; }
        /// <summary>
        /// Gets or sets the entity.
        /// </summary>
        /// <value>
        /// The entity.
        /// </value>
        public SpreadUnitEntitiesBase Entity { get; set; }
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            // Equal before and after values make both Execute and Undo a no-op, so
            // IsChangedByCommand is not set for them.
            if (!Equals(BeforeValue, AfterValue))
            {
                this.Entity.IsChangedByCommand = true;
                // EntityData is assigned directly. Any other FieldName must name a property that
                // InvokeMember can set on the entity's runtime type, or the call throws.
                if (FieldName == "EntityData")
                {
                    this.Entity.EntityData = AfterValue;
                    return;
                }
                this.Entity.GetType().InvokeMember(FieldName, BindingFlags.SetProperty, null, this.Entity, new[] { AfterValue });
            }
        }
        /// <summary>
        /// Undoes this instance.
        /// </summary>
        public void Undo()
        {
            // Mirrors Execute, but restores BeforeValue.
            if (!Equals(BeforeValue, AfterValue))
            {
                this.Entity.IsChangedByCommand = true;
                if (FieldName == "EntityData")
                {
                    this.Entity.EntityData = BeforeValue;
                    return;
                }
                this.Entity.GetType().InvokeMember(FieldName, BindingFlags.SetProperty, null, this.Entity, new[] { BeforeValue });
            }
        }
    }
}
