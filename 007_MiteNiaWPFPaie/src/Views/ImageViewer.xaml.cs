/*
 * Window that displays an image whose path is passed through AppContext.Items under the key
 * ImageViewerSelectedPath. It sizes itself to the image within fixed bounds and removes the key
 * once the image is set.
 */
using MiteNia.Common.Util;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace MiteNia.WPF.Paie.Views
{
    /// <summary>
    /// Interaction logic for ImageViewer.xaml
    /// </summary>
    public partial class ImageViewer : Window
    {
        string imagePath;
        public ImageViewer()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            if (Utility.Existe(AppContext.Items, "ImageViewerSelectedPath"))
            {
                imagePath = Utility.Get<String>(AppContext.Items, "ImageViewerSelectedPath");
                var img = System.Drawing.Image.FromFile(imagePath);
                // Width is the image width plus 10, clamped to 100–600, and height is the image
                // height plus 10, clamped to 100–500. For example, a 1200×50 image gives 1210→600
                // and 60→100.
                this.Width = img.Width + 10;
                this.Width = this.Width > 100 ? this.Width : 100;
                this.Width = this.Width < 600 ? this.Width : 600;
                this.Height = img.Height + 10;
                this.Height = this.Height > 100 ? this.Height : 100;
                this.Height = this.Height < 500 ? this.Height : 500;
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // new Uri needs an absolute path here; a relative path throws UriFormatException.
                bitmap.UriSource = new Uri(imagePath);
                bitmap.EndInit();
                
                VImage.Source=bitmap;
                // Removing the key means a viewer opened later without setting the path again
                // shows no image.
                AppContext.Items.Remove("ImageViewerSelectedPath");
            }
        }
    }
}
