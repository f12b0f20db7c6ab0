/*
 * Code-behind for the tutorial view; the constructor only loads the content defined in its XAML.
 */
using Prism.Regions;
using Prism.Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Prism.Ioc;
using FennoNia.Services;
using Microsoft.Win32;

namespace FennoNia.Views.Contents
{
    public partial class TutorialUserControl : UserControl
    {
        public TutorialUserControl()
        {
            InitializeComponent();
        }
    }
}
