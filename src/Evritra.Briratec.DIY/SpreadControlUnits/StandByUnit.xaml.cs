/*
 * Code-behind for a unit that shows a SleepEntity. The grid is bound to the entity, and its text
 * boxes accept focus only while the pointer is over them. When a box loses focus it must hold a
 * whole number above zero, or an error prompt appears and the box is reset to 5.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Evritra.Briratec.DIY.SpreadControlls;
using System.Text.RegularExpressions;
using Evritra.Briratec.DeskTop.Common;
using Evritra.Briratec.Entity.Enums;
using Evritra.Briratec.Entity;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// StandBy.xaml 的交互逻辑
    /// </summary>
    public partial class StandByUnit : SpreadUnitBase
    {
        public StandByUnit(SpreadContainer parentContainer, SleepEntity entityData)
            : base(parentContainer,entityData)
        {
            InitializeComponent();

            base.ConnectorStub = this.ConnectorStub;
            containerGrid.DataContext = entityData;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
          
        }
        private void TextBox_MouseLeave(object sender, MouseEventArgs e)
        {
            TextBox box = sender as TextBox;
            box.Focusable = false;
        }

        private void TextBox_MouseEnter(object sender, MouseEventArgs e)
        {
            TextBox box = sender as TextBox;
            box.Focusable = true;
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox TbInput = sender as TextBox;
            string throughTime = TbInput.Text;
            #region 正则表达式
            // Accepts digits only and rejects empty or all-zero text: "007" passes, while "0", "",
            // " 5" and "2.5" fail.
            if (!Regex.IsMatch(throughTime, @"^[0-9]*$") || throughTime.Trim().TrimStart('0').Equals("") || throughTime.Trim().Equals(""))
            {
                new PromptMessageWindow(LanguageResourceHelper.RetrieveValue("Builder_Component_Morethan0"), PromptMessageMode.Error).ShowDialog();
                TbInput.Text = "5";
            }
            #endregion
        }
    }
}
