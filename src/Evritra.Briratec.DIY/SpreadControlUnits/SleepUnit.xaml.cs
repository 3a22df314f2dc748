namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    using System.Windows;
    using System.Windows.Controls;
    using Evritra.Briratec.DIY.SpreadControlls;
    using Evritra.Briratec.Entity;
    using System.Text.RegularExpressions;
    using Evritra.Briratec.DeskTop.Common;
    using Evritra.Briratec.Entity.Enums;

    /// <summary>
    /// Sleep Unit.
    /// </summary>
    public partial class SleepUnit : SpreadUnitBase
    {
        private SpreadContainer currentObject;
        /// <summary>
        /// Initializes a new instance of the <see cref="SleepUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">Parent Container.</param>
        /// <param name="entityData">Entity Data.</param>
        public SleepUnit(SpreadContainer parentContainer, SleepEntity entityData)
            : base(parentContainer, entityData)
        {
            // Must run first, because the stub and grid used below come from the markup.
            this.InitializeComponent();
            this.currentObject = parentContainer;
            // Hands the markup stub to the base, so the container can set its ParentWorkItem and
            // SerialIndex.
            base.ConnectorStub = this.ConnectorStub;
            this.containerGrid.DataContext = entityData;
        }

        /// <summary>
        /// Time Text Changed Event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Focusable = false.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void TextBox_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;
            // Focus is allowed only while the pointer is over the box. The handler assumes sender
            // is a TextBox.
            tb.Focusable = false;
        }

        /// <summary>
        /// Focusable = true.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void TextBox_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            TextBox tb = sender as TextBox;
            tb.Focusable = true;
        }

        /// <summary>
        /// Lost Focus Event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        
        private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Controls.TextBox text = sender as TextBox;
            string time = text.Text;
            // Digits only. The empty string also matches, so it is rejected by the next checks.
            // "007" is kept, while "000", "" and "5s" are reset.
            bool isNumeric = Regex.IsMatch(time, "^[0-9]*$");
            if (!isNumeric || time.Trim().TrimStart('0').Equals("") || time.Trim().Equals(""))
            {
                new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_Component_Morethan0"), PromptMessageMode.Warning).ShowDialog();

                // Fallback after the warning. No upper bound is checked, so any digit string with
                // a non-zero digit stays.
                text.Text = "5";
            }
        }
    }
}
