using System.Windows;
using System.Windows.Controls;
using Evritra.Briratec.Entity.Enums;

namespace Evritra.Briratec.DeskTop.Common
{
    /// <summary>
    /// A small modal window showing a message and the buttons its mode names.
    /// ShowDialog returns true for OK, Yes and Done, false for Cancel.
    /// </summary>
    public class PromptMessageWindow : Window
    {
        private readonly StackPanel buttonPanel;

        /// <summary>
        /// Initializes a new instance of the <see cref="PromptMessageWindow"/> class.
        /// </summary>
        /// <param name="message">The message to show</param>
        /// <param name="mode">Which buttons to show</param>
        public PromptMessageWindow(string message, PromptMessageMode mode)
        {
            this.Title = mode == PromptMessageMode.Error || mode == PromptMessageMode.Warning ? mode.ToString() : string.Empty;
            this.SizeToContent = SizeToContent.WidthAndHeight;
            this.ResizeMode = ResizeMode.NoResize;
            this.WindowStyle = WindowStyle.ToolWindow;
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            this.buttonPanel = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            switch (mode)
            {
                case PromptMessageMode.Button_Prompt_Done_Cancel:
                    this.AddButton("Done", true);
                    this.AddButton("Cancel", false);
                    break;
                case PromptMessageMode.Button_Prompt_OK_Cancel:
                case PromptMessageMode.OKCancel:
                case PromptMessageMode.OK_Cancel:
                    this.AddButton("OK", true);
                    this.AddButton("Cancel", false);
                    break;
                case PromptMessageMode.OnlyCancel:
                    this.AddButton("Cancel", false);
                    break;
                case PromptMessageMode.Yes:
                    this.AddButton("Yes", true);
                    break;
                default:
                    this.AddButton("OK", true);
                    break;
            }

            var panel = new StackPanel { Margin = new Thickness(16) };
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 360, Margin = new Thickness(0, 0, 0, 16) });
            panel.Children.Add(this.buttonPanel);
            this.Content = panel;
        }

        /// <summary>
        /// Adds a button that closes the window with the given result.
        /// </summary>
        /// <param name="text">The button text</param>
        /// <param name="result">The dialog result the button gives</param>
        private void AddButton(string text, bool result)
        {
            var button = new Button { Content = text, MinWidth = 70, Margin = new Thickness(6, 0, 0, 0), IsDefault = result, IsCancel = !result };
            button.Click += (sender, e) => this.DialogResult = result;
            this.buttonPanel.Children.Add(button);
        }
    }
}
