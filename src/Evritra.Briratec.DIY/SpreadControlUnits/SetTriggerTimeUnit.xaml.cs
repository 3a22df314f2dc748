using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.DIY.SpreadControlls;

namespace Evritra.Briratec.DIY.SpreadControlUnits
{
    /// <summary>
    /// Sets when the SetTriggerTime trigger fires: Sort 1 every day, 2 on the chosen week days (Weeks), 3 on one day (Date),
    ///     each at Time (hours and minutes).
    /// </summary>
    public partial class SetTriggerTimeUnit : SpreadUnitBase
    {
        private const string TimeFormat = @"hh\:mm";

        private SetTriggerTimeEntity entity;

        /// <summary>
        /// Initializes a new instance of the <see cref="SetTriggerTimeUnit"/> class.
        /// </summary>
        /// <param name="parentContainer">The parent container.</param>
        /// <param name="entity">The trigger time entity.</param>
        public SetTriggerTimeUnit(SpreadContainer parentContainer, SetTriggerTimeEntity entity)
            : base(parentContainer, entity)
        {
            InitializeComponent();
            base.ConnectorStub = this.ConnectorStub;
            this.entity = entity;
            this.containerGrid.DataContext = entity;

            this.EverydayRadio.IsChecked = entity.Sort == 1;
            this.WeekRadio.IsChecked = entity.Sort == 2;
            this.SomedayRadio.IsChecked = entity.Sort == 3;
            foreach (CheckBox day in this.weeksPanel.Children)
            {
                day.IsChecked = entity.Weeks != null && entity.Weeks.Contains(Convert.ToInt32(day.Tag));
            }
            this.txtTime.Text = entity.Time.ToString(TimeFormat);
            this.ShowSort();
        }

        private void SortRadio_Click(object sender, RoutedEventArgs e)
        {
            if (this.EverydayRadio.IsChecked == true)
            {
                this.entity.Sort = 1;
            }
            else if (this.WeekRadio.IsChecked == true)
            {
                this.entity.Sort = 2;
            }
            else
            {
                this.entity.Sort = 3;
            }
            this.ShowSort();
        }

        private void WeekCheckBox_Click(object sender, RoutedEventArgs e)
        {
            List<int> weeks = new List<int>();
            foreach (CheckBox day in this.weeksPanel.Children)
            {
                if (day.IsChecked == true)
                {
                    weeks.Add(Convert.ToInt32(day.Tag));
                }
            }
            this.entity.Weeks = weeks;
        }

        /// <summary>
        /// Takes a time of day written as hours:minutes; anything else puts back the time held.
        /// </summary>
        private void txtTime_LostFocus(object sender, RoutedEventArgs e)
        {
            TimeSpan time;
            if (TimeSpan.TryParse(this.txtTime.Text, out time) && time >= TimeSpan.Zero && time < TimeSpan.FromDays(1))
            {
                this.entity.Time = new TimeSpan(time.Hours, time.Minutes, 0);
            }
            this.txtTime.Text = this.entity.Time.ToString(TimeFormat);
        }

        /// <summary>
        /// Enables the week days for Sort 2 and the date for Sort 3.
        /// </summary>
        private void ShowSort()
        {
            this.weeksPanel.IsEnabled = this.entity.Sort == 2;
            this.datePicker.IsEnabled = this.entity.Sort == 3;
        }
    }
}
