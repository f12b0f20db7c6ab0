// Stand-in for Prism.Mvvm.ViewModelLocator (Prism is not served here): AutoWireViewModel gives a
// view created with new its view model by name, FennoNia.Views.X to FennoNia.ViewModels.XViewModel.
using System.Windows;
using Prism.Ioc;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly DependencyProperty AutoWireViewModelProperty = DependencyProperty.RegisterAttached(
            "AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), new PropertyMetadata(false, OnAutoWireViewModelChanged));

        public static bool GetAutoWireViewModel(DependencyObject obj) => (bool)obj.GetValue(AutoWireViewModelProperty);

        public static void SetAutoWireViewModel(DependencyObject obj, bool value) => obj.SetValue(AutoWireViewModelProperty, value);

        private static void OnAutoWireViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(bool)e.NewValue || PrismContainer.Current == null) return;
            var viewType = d.GetType();
            // A view named XView maps to XViewViewModel here; Prism drops the repeated View and
            // gives XViewModel.
            var viewModelType = viewType.Assembly.GetType(viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel");
            ((FrameworkElement)d).DataContext = PrismContainer.Current.Resolve(viewModelType);
        }
    }
}
