using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Evritra.Briratec.DeskTop.Common.Utilities
{
    /// <summary>
    /// Takes pictures of controls.
    /// </summary>
    public static class UISnapshotHelper
    {
        /// <summary>
        /// Renders an image with an annotation text box on top of it.
        /// </summary>
        /// <param name="image">The image control</param>
        /// <param name="text">The annotation text box; drawn only while it is visible</param>
        /// <param name="rect">Where the text box goes, in the image's coordinates</param>
        /// <returns>The picture, the size of the image control</returns>
        public static BitmapSource CombineImageSource(Image image, TextBox text, Rect rect)
        {
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(CreateVisualBrush(image), null, new Rect(0, 0, image.ActualWidth, image.ActualHeight));
                if (text.Visibility == Visibility.Visible)
                {
                    context.DrawRectangle(CreateVisualBrush(text), null, rect);
                }
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(image.ActualWidth), (int)Math.Ceiling(image.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            return bitmap;
        }

        /// <summary>
        /// Turns a bitmap source into a bitmap image.
        /// </summary>
        /// <param name="source">The bitmap source</param>
        /// <returns>The bitmap image</returns>
        public static BitmapImage BitmapSourceToBitmapImage(BitmapSource source)
        {
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                stream.Seek(0, SeekOrigin.Begin);

                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                return image;
            }
        }

        /// <summary>
        /// Creates a brush that paints an element as it is shown, at its own size.
        /// </summary>
        /// <param name="element">The element</param>
        /// <returns>The brush</returns>
        private static VisualBrush CreateVisualBrush(FrameworkElement element)
        {
            return new VisualBrush(element)
            {
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect(0, 0, element.ActualWidth, element.ActualHeight)
            };
        }
    }
}
