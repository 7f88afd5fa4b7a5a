/*
 * Opens a window sized to an image whose file path was put in AppContext.Items under
 * "ImageViewerSelectedPath" before the window was constructed. The path is removed from the
 * dictionary after loading. If the key is absent, the window keeps its XAML size and shows no
 * image.
 */
using MiteNia.Common.Util;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace MiteNia.WPF.Gestion.Views
{
    /// <summary>
    /// Logique d'interaction pour ImageViewer.xaml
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
                imagePath  = Utility.Get<string>(AppContext.Items, "ImageViewerSelectedPath");
                // This System.Drawing image is used only to read its size and is disposed right after.
                var image = System.Drawing.Image.FromFile(imagePath);
                // Each dimension gets a 10-unit margin and is clamped to 100–600 wide and 100–500
                // high. For example, a 50×1000 image gives width 60, raised to 100, and height
                // 1010, cut to 500.
                this.Width = image.Width + 10;
                this.Width = this.Width > 100 ? this.Width : 100;
                this.Width = this.Width < 600 ? this.Width : 600;

                this.Height = image.Height + 10;
                this.Height = this.Height > 100 ? this.Height : 100;
                this.Height = this.Height < 500 ? this.Height : 500;
                image.Dispose();

                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad reads the whole image during EndInit, so the file is not kept open after
                // loading.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.UriSource = new Uri(imagePath);
                bitmapImage.EndInit();
                VImage.Source = bitmapImage;

                // Removing the key means a later viewer opened without a new path shows no image.
                AppContext.Items.Remove("ImageViewerSelectedPath");
            }
        }
    }
}
