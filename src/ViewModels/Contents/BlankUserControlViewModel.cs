/*
 * Empty bindable view model with no state and no commands.
 */
using Prism.Mvvm;

namespace FennoNia.ViewModels.Contents
{
    public class BlankUserControlViewModel : BindableBase
    {
        public BlankUserControlViewModel()
        {
        }

    }
}
