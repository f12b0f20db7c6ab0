/*
 * Lets the user choose a serial port. The constructor lists the machine's ports, publishes the raw
 * names to SingletonDataModel and builds display labels. It preselects the saved port only if that
 * port is still present. Save writes the choice back to AppSaveDataModel, raises SaveEvent, then
 * closes the window. Close raises CancelEvent and closes without saving.
 */
using FennoNia.Models;
using FennoNia.Util;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;

namespace FennoNia.ViewModels
{
    public class ComPortWindowViewModel : BindableBase
    {
        public event CancelEventHandler CancelEvent;
        public delegate void CancelEventHandler(object sender);

        public event SaveEventHandler SaveEvent;
        public delegate void SaveEventHandler(object sender);

        AppSaveDataModel _appSaveData => AppSaveDataModel.Instance;

        /// <summary>
        /// Keys are port names such as "COM3". Values are the labels shown, built by replacing
        /// "COM" with the localized ComDropDownPortTitle string.
        /// </summary>
        public Dictionary<string, string> ConnectedPortList { set; get; }
        public string SelectedPort { set; get; }



        public DelegateCommand<object> LoadedCommand { get;}

        public DelegateCommand<object> CloseCommand { private set; get; }
        public DelegateCommand<object> SaveCommand { private set; get; }

        
        public ComPortWindowViewModel()
        {
            CloseCommand = new DelegateCommand<object>(ExecuteCloseCommand);
            SaveCommand = new DelegateCommand<object>(ExecuteSaveCommand);

            ConnectedPortList = new Dictionary<string, string>();
            String[] portStrings = SerialPort.GetPortNames();//获取所有可用串口
            SingletonDataModel.Instance.PortNameListProperty = portStrings;
            foreach (String item in portStrings)
            {
                ConnectedPortList.Add(item, item.Replace("COM", UtilClass.GetResourcesString("ComDropDownPortTitle")));
            }

            if (string.IsNullOrEmpty(_appSaveData.ComPortProperty))//未赋值情况
            {
                SelectedPort = null;
            }
            else if (!ConnectedPortList.ContainsKey(_appSaveData.ComPortProperty))//值出错情况
            {
                // A saved port that is no longer attached leaves the selection empty instead of
                // pointing at a key the list lacks.
                SelectedPort = null;
            }
            else
            {
                SelectedPort = AppSaveDataModel.Instance.ComPortProperty;
            }
        }

        private void ExecuteCloseCommand(object x)
        {
            if (x == null) return;
            CancelEvent(this);
            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }

        private void ExecuteSaveCommand(object x)
        {
            if (x == null) return;
            
            // SelectedPort can be null here, and a null value replaces whatever port was saved
            // before.
            _appSaveData.ComPortProperty = SelectedPort;

            SaveEvent(this);

            Window window = (Window)x;
            SystemCommands.CloseWindow(window);
        }
    }
}
