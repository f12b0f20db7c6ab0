/*
 * Supplies the splash window's close command, which closes the given window and then shuts the
 * whole application down.
 */
using FennoNia.Util;
using Prism.Commands;
using Prism.Mvvm;
using System.Windows;

namespace FennoNia.ViewModels
{
    /// <summary>
    /// ウィンドゥViewModelクラス
    /// </summary>
    public class SplashWindowViewModel : BindableBase
    {
        /// <summary>
        /// ウィンドゥを閉じる処理
        /// </summary>
        public DelegateCommand<object> CloseCommand { get; private set; }

        /// <summary>
        /// コンストラクター
        /// </summary>
        public SplashWindowViewModel()
        {
            CloseCommand = new DelegateCommand<object>(ExecuteCloseCommand);
        }

        /// <summary>
        /// ウィンドゥを閉じる処理
        /// </summary>
        /// <param name="x">ウィンドゥ</param>
        private void ExecuteCloseCommand(object x)
        {
            // A null parameter leaves the window open and the application running.
            if (x == null)
            {
                return;
            }
            // The parameter must be a Window. After it closes, Shutdown ends the application even
            // if other windows are open.
            Window window = (Window)x;

            // ウィンドウを閉じる
            SystemCommands.CloseWindow(window);

            // アプリケーションを終了
            Application.Current.Shutdown();
        }
    }
}
