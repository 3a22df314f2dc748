using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

namespace Evritra.Briratec.DIY.Converters
{
    /// <summary>
    /// Provides the Style of an image button (a Button or an Image) that shows NormalImage, and HoverImage while the mouse is over it.
    ///     Used as <c>Style="{Binding Converter={converters:ProviderConverter HoverImage='...',NormalImage='...'}}"</c>.
    /// </summary>
    public class ProviderConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Gets or sets the URI of the image shown while the mouse is over the element.
        /// </summary>
        public string HoverImage { get; set; }

        /// <summary>
        /// Gets or sets the URI of the image shown otherwise.
        /// </summary>
        public string NormalImage { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage normal = new BitmapImage(new Uri(NormalImage, UriKind.RelativeOrAbsolute));
            BitmapImage hover = new BitmapImage(new Uri(HoverImage, UriKind.RelativeOrAbsolute));

            // a Button is drawn as the image alone
            FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image), "image");
            image.SetValue(Image.SourceProperty, normal);
            ControlTemplate template = new ControlTemplate(typeof(Control)) { VisualTree = image };
            Trigger templateHover = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
            templateHover.Setters.Add(new Setter(Image.SourceProperty, hover, "image"));
            template.Triggers.Add(templateHover);

            // an Image shows it as its source
            Style style = new Style();
            style.Setters.Add(new Setter(Control.TemplateProperty, template));
            style.Setters.Add(new Setter(Image.SourceProperty, normal));
            Trigger styleHover = new Trigger { Property = UIElement.IsMouseOverProperty, Value = true };
            styleHover.Setters.Add(new Setter(Image.SourceProperty, hover));
            style.Triggers.Add(styleHover);
            return style;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
