/*
 * Shows a header and a toolbox of component tiles, and expands or collapses the tile area with a
 * 500 ms height animation when the header grid is clicked. Callers set ItemsSource, HeaderName and
 * IconImageSourcePath, then call GetComponentGroupView. That call binds the header to this
 * control, hands the tiles to the toolbox and works out the expanded height that the click handler
 * animates to. The first click expands and each later click flips direction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Evritra.Briratec.Common;
using Evritra.Briratec.Common.Constants;
using Evritra.Briratec.Entity.Enums;
using System.Collections.Generic;
using Evritra.Briratec.Entity;

namespace Evritra.Briratec.DIY.Controls
{
    /// <summary>
    /// Component Items
    /// </summary>
    public partial class ComponentGroupView : UserControl
    {
        public List<DragElementExt> ItemsSource { set; get; }

        public string HeaderName { set; get; }
        public string IconImageSourcePath { set; get; }

        #region public properties

        /// <summary>
        /// Gets the tool box.
        /// </summary>
        /// <value>The tool box.</value>
        public Toolbox ToolBox
        {
            get { return this.componentItems; }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentGroupView"/> class.
        /// </summary>
        public ComponentGroupView()
        {
            InitializeComponent();
            // Each tile is 112 by 112, the same figure used as the row height in
            // GetComponentGroupView.
            this.componentItems.ItemSize = new Size(112, 112);
        }
        #region Methods

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void GetComponentGroupView()
        {
            // HeaderName and IconImageSourcePath are set after the ctor and do not notify
            this.gridHeader.DataContext = this;
            if (this.ItemsSource != null && this.ItemsSource.Count > 0)
            {
                this.componentItems.ItemsSource = ItemsSource;
                // Two tiles per row, rounded up: 5 items gives (5 / 2 + 5 % 2) * 112 = (2 + 1) *
                // 112 = 336. With a null or empty list this is skipped, the height stays 0 and
                // expanding animates from 0 to 0.
                itemGridHeight = (this.ItemsSource.Count / 2 + this.ItemsSource.Count % 2) * 112;
            }
        }

        #endregion

        #region Render, Focus, Invoke

        private double itemGridHeight = 0;

        /// <summary>
        /// True means the next click expands; the handler flips it before building the animation.
        /// </summary>
        private Boolean _states = true;
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Storyboard sb = new Storyboard();

            if (_states)
            {
                _states = false;
                DoubleAnimation da = new DoubleAnimation();
                da.From = 0;
                da.To = itemGridHeight;
                da.Duration = TimeSpan.FromMilliseconds(500);
                sb.Children.Add(da);

                Storyboard.SetTarget(da, this.itemGrid);
                Storyboard.SetTargetProperty(da, new PropertyPath(Control.HeightProperty));
                // The arrow style is looked up by resource key, and a missing key leaves the Style
                // null.
                this.signImage.Style = FindResource("ArrowExpendUp") as Style;

            }
            else
            {
                _states = true;
                DoubleAnimation da = new DoubleAnimation();
                da.From = itemGridHeight;
                da.To = 0;
                da.Duration = TimeSpan.FromMilliseconds(500);
                sb.Children.Add(da);

                Storyboard.SetTarget(da, this.itemGrid);
                Storyboard.SetTargetProperty(da, new PropertyPath(Control.HeightProperty));
                this.signImage.Style = FindResource("ArrowExpendDown") as Style;

            }

            sb.Begin(this);
        }

        #endregion
    }
}
