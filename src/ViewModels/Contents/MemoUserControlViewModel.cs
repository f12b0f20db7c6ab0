/*
 * Backs a WPF view that shows and edits two memos held on a serial-connected device: a product
 * memo and a battery memo. Loaded captures the view, resets both panels and starts ReadDataAsync.
 * That method reads the memos over the serial service, fills the display text blocks, and then
 * enables edit buttons according to the connection type. Editing swaps a panel to its input box,
 * where a byte count in the memo encoding gates the save button. Saving first re-reads pin values
 * to confirm the same device is still attached, then posts the text behind four tail bytes kept
 * from the last read, reads it back and compares it before showing a toast.
 */
using FennoNia.Models;
using FennoNia.Services;
using FennoNia.Util;
using FennoNia.Views;
using FennoNia.Views.Contents;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace FennoNia.ViewModels.Contents
{
  /// <summary>
  /// Drives the view by touching its named controls directly, not through bindings, so every
  /// handler needs the view reference that Loaded stores.
  /// </summary>
  public class MemoUserControlViewModel : BindableBase
  {
    /// <summary>
    /// Re-read from the singleton model on each access rather than cached, so a service replaced
    /// elsewhere is picked up on the next call.
    /// </summary>
    private SerialPortService _serialPortService => SerialPortModel.Instance.Service;
    private SingletonDataModel _singletonData => SingletonDataModel.Instance;
    /// <summary>
    /// Set only in Loaded; every other handler dereferences it, so none of them may run before
    /// Loaded.
    /// </summary>
    private MemoUserControl _ucXaml;                // Viewコード取得用
    private MainWindow _mainWindow;                 // Viewコード取得用
    /// <summary>製品メモのバイト制限数</summary>
    private const short PRODUCT_MAX_BYTE = 230;
    /// <summary>製品メモのバイト制限数(小)</summary>
    private const short PRODUCT_MAX_BYTE_S = 52;
    /// <summary>バッテリメモのバイト制限数</summary>
    private const short BATTERY_MAX_BYTE = 20;
    /// <summary>初期表示(バイト数分母)</summary>
    private const string BASE_COUNTER = " 0 / 10";
    /// <summary>文字カウンターのエラーフォントカラー(#FF453A=アプリ設定の警告フォント色)</summary>
    private const string FONT_COLOR_ERROR_COUNTER = "#FF453A";
    /// <summary>文字カウンターのフォントカラー(#CCCCCC=アプリ設定のフォント色)</summary>
    private const string FONT_COLOR_COUNTER = "#CCCCCC";
    /// <summary>メモ欄のフォントカラー</summary>
    private const string FONT_COLOR_MEMO = "#FFFFFF";
    /// <summary>編集時メモ欄の透過(不透明度=100%)</summary>
    private const double OPACITY_EDIT_TEXTBOX = 1.0d;
    /// <summary>編集時メモ欄の透過(不透明度=89%)</summary>
    private const double OPACITY_EDIT_MODE = 0.89d;
    /// <summary>読み取り専用時メモ欄の透過(不透明度=60%)</summary>
    private const double OPACITY_READONLY_TEXTBOX = 0.6d; // 不透明度：60%

    /// <summary>
    /// Builds the command objects the view binds to and prepares the encoding used for all byte
    /// counting in this class.
    /// </summary>
    public MemoUserControlViewModel()
    {
      LoadedCommand = new DelegateCommand<object>(Loaded);
      // Registering the code-page provider first makes legacy code-page encodings available on
      // .NET Core and later before the memo encoding is fetched on the next line.
      System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
      // Cached here and used by ProductMemoEdit, ProductTextBoxKeyEvent and BatteryMemoEdit;
      // BatteryTextBoxKeyEvent fetches it again instead.
      _memoEncoding = UtilClass.GetMemoEncoding();

      // 製品メモ
      ProductMemoEditCommand = new DelegateCommand(ProductMemoEdit);
      ProductInputCompleteCommand = new DelegateCommand(ProductInputComplete);
      ProductInputCancelCommand = new DelegateCommand(ProductInputCancel);
      ProductTextBoxKeyEventCommand = new DelegateCommand(ProductTextBoxKeyEvent);
      ProductTextBoxForcusCommand = new DelegateCommand(ProductTextBoxForcus);
      // バッテリメモ
      BatteryMemoEditCommand = new DelegateCommand(BatteryMemoEdit);
      BatteryInputCompleteCommand = new DelegateCommand(BatteryInputComplete);
      BatteryInputCancelCommand = new DelegateCommand(BatteryInputCancel);
      BatteryTextBoxKeyEventCommand = new DelegateCommand(BatteryTextBoxKeyEvent);
      BatteryTextBoxForcusCommand = new DelegateCommand(BatteryTextBoxForcus);
    }

    /// <summary>
    /// Loadedイベントコード
    /// </summary>
    public void Loaded(object x)
    {
      // The command parameter must be the MemoUserControl itself; any other object makes the cast
      // throw.
      _ucXaml = (MemoUserControl)x;

      // Kept so ReadDataAsync can check, after each await, whether the main window's content area
      // still hosts this control.
      _mainWindow = WindowClass.GetMainView();

      // 製品メモ
      _ucXaml.ProductContents.Visibility = Visibility.Visible;
      _ucXaml.ProductInput.Visibility = Visibility.Hidden;
      _ucXaml.ProductMemoTextBox.Text = string.Empty;
      _ucXaml.ProductMemoTextBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_MEMO);
      _ucXaml.ProductMemoTextBox.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      _ucXaml.ProductMemoCountTextBlock.Text = BASE_COUNTER;
      _ucXaml.ProductMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);
      // バッテリメモ
      _ucXaml.BatteryContents.Visibility = Visibility.Visible;
      _ucXaml.BatteryInput.Visibility = Visibility.Hidden;
      _ucXaml.BatteryMemoTextBox.Text = string.Empty;
      _ucXaml.BatteryMemoTextBox.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_MEMO);
      _ucXaml.BatteryMemoTextBox.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      _ucXaml.BatteryMemoCountTextBlock.Text = BASE_COUNTER;
      _ucXaml.BatteryMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);

      // 共通：初期化処理
      _ucXaml.ProductEditButton.IsEnabled = false;     // 編集ボタン非活性
      // Both edit buttons stay disabled until ReadDataAsync reaches SetLoadedEditMode, so no edit
      // can start on stale or missing device data.
      _ucXaml.BatteryEditButton.IsEnabled = false;     // 編集ボタン非活性

      // Fire-and-forget: Loaded returns right away while the serial reads continue, and the
      // returned task is discarded.
      _ = ReadDataAsync();
    }

    #region 編集編集処理
    /// <summary>
    /// Sets the input box text and the byte limits, then chooses whether the edit button for the
    /// given mode is offered for the current connection type. ReadDataAsync calls it for Product
    /// and then for Battery.
    /// </summary>
    private void SetLoadedEditMode(ModeType mode)
    {
      // メモ入力欄プレースホルダー設定
      if (mode == ModeType.Product)
      {
        // Big-memo tools get a 230-byte limit and others 52. The limit is assigned only when mode
        // is Product.
        if (_singletonData.IsToolModelBigMemoProperty)
        {
          _ucXaml.ProductMemoInputTextBox.Text = UtilClass.GetResourcesString("ContentsAreaInputProhibit");
          _maxLengthTool = PRODUCT_MAX_BYTE;
        }
        else
        {
          _ucXaml.ProductMemoInputTextBox.Text = UtilClass.GetResourcesString("ContentsAreaInputProhibit");
          _maxLengthTool = PRODUCT_MAX_BYTE_S;
        }
      }
      // The battery limit is always 20 and is reassigned on every call, whatever the mode.
      _ucXaml.BatteryMemoInputTextBox.Text = UtilClass.GetResourcesString("ContentsAreaInputProhibit");
      _maxLengthBattery = BATTERY_MAX_BYTE;

      // 処理分岐
      switch (_singletonData.ConnectMachineTypeProperty)
      {
        // Edit button per connection type: ToolA and ToolB with Battery offer both memos;
        // ToolA_Adapter offers only the product; ToolB_Adapter offers neither; Adapter_Battery
        // offers only the battery; every other type offers neither.
        case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
          switch (mode)
          {
            case ModeType.Product:
              SetEditButtonVisiblity(mode, true);
              break;
            case ModeType.Battery:
              SetEditButtonVisiblity(mode, true);
              break;
          }
          break;
        case SingletonDataModel.ConnectMachineType.ToolA_Adapter:
          switch (mode)
          {
            case ModeType.Product:
              SetEditButtonVisiblity(mode, true);
              break;
            case ModeType.Battery:
              SetEditButtonVisiblity(mode, false);
              break;
          }
          break;
        case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
          switch (mode)
          {
            case ModeType.Product:
              SetEditButtonVisiblity(mode, true);
              break;
            case ModeType.Battery:
              SetEditButtonVisiblity(mode, true);
              break;
          }
          break;
        case SingletonDataModel.ConnectMachineType.ToolB_Adapter:
          SetEditButtonVisiblity(mode, false);
          break;
        case SingletonDataModel.ConnectMachineType.Adapter_Battery:
          switch (mode)
          {
            case ModeType.Product:
              SetEditButtonVisiblity(mode, false);
              break;
            case ModeType.Battery:
              SetEditButtonVisiblity(mode, true);
              break;
          }
          break;
        default:
          SetEditButtonVisiblity(mode, false);
          break;
      }
    }

    /// <summary>
    /// True shows and enables the button. False hides it and replaces the memo text with a
    /// disconnect message; IsEnabled is left as it was, which is false after Loaded.
    /// </summary>
    private void SetEditButtonVisiblity(ModeType mode, bool isVisible)
    {
      if (isVisible)
      {
        // 編集可能モード
        switch (mode)
        {
          case ModeType.Product:
            _ucXaml.ProductEditButton.Visibility = Visibility.Visible;
            _ucXaml.ProductEditButton.IsEnabled = true;
            break;
          case ModeType.Battery:
            _ucXaml.BatteryEditButton.Visibility = Visibility.Visible;
            _ucXaml.BatteryEditButton.IsEnabled = true;
            break;
        }
      }
      else
      {
        // 編集不可なモード
        switch (mode)
        {
          case ModeType.Product:
            // Overwrites any memo text a read just placed in the text block, so a hidden memo
            // shows the disconnect message instead.
            _ucXaml.ProductMemoTextBlock.Text = UtilClass.GetResourcesString("ContentsAreaProductDisconnect");
            _ucXaml.ProductEditButton.Visibility = Visibility.Hidden;
            break;
          case ModeType.Battery:
            _ucXaml.BatteryMemoTextBlock.Text = UtilClass.GetResourcesString("ContentsAreaBatteryDisconnect");
            _ucXaml.BatteryEditButton.Visibility = Visibility.Hidden;
            break;
        }
      }
    }

    /// <summary>
    /// Takes a resource key, not display text. Besides opening the toast, it re-enables the reload
    /// button and the save button of the given mode, which the save handlers disabled before their
    /// async write.
    /// </summary>
    private void ShowToast(string message, ModeType mode)
    {
      string translatedMessage = UtilClass.GetResourcesString(message);

      // 背景活性化
      WindowClass.SetReloadButtonIsEnabled(true);
      // 通常Toast
      Toast toast = new Toast();
      // 表示位置
      toast.MessagePadding = new Thickness(0, 9, 0, 13);
      // Fixed placement inside the grid of the chosen mode; the same rectangle is used for both
      // memos.
      toast.MessagePlacementRectangle = new Rect(230, 320, 0, 0);
      switch (mode)
      {
        case ModeType.Product:
          toast.Open(string.Empty, translatedMessage, _ucXaml.ProductGrid);
          // Every write path that ends in a toast comes back through here, which is how the save
          // button becomes usable again after a save attempt.
          _ucXaml.ProductCompleteButton.IsEnabled = true;     // 製品保存ボタン
          break;
        case ModeType.Battery:
          toast.Open(string.Empty, translatedMessage, _ucXaml.BatteryGrid);
          _ucXaml.BatteryCompleteButton.IsEnabled = true;     // バッテリ保存ボタン
          break;
      }
      OutputLogsModel.DebugLog(translatedMessage);
    }
    #endregion 編集編集処理

    #region 新規追加＞コマンドパターン
    /// <summary>
    /// Receives the view as its parameter; see Loaded.
    /// </summary>
    public DelegateCommand<object> LoadedCommand { get; }
    public DelegateCommand ProductMemoEditCommand { get; }
    public DelegateCommand ProductInputCompleteCommand { get; }
    public DelegateCommand ProductInputCancelCommand { get; }
    public DelegateCommand ProductTextBoxKeyEventCommand { get; private set; }
    public DelegateCommand ProductTextBoxForcusCommand { get; private set; }
    /// <summary>
    /// Read-only and never changed after field initialisation, so the value is fixed for the life
    /// of the view model.
    /// </summary>
    public int DriverImageAreaWidth
    {
      get
      {
        return _driverImageAreaWidth;
      }
    }

    public DelegateCommand BatteryMemoEditCommand { get; }
    public DelegateCommand BatteryInputCompleteCommand { get; }
    public DelegateCommand BatteryInputCancelCommand { get; }
    public DelegateCommand BatteryTextBoxKeyEventCommand { get; private set; }
    public DelegateCommand BatteryTextBoxForcusCommand { get; private set; }
    #endregion

    #region 入力モード処理
    /// <summary>
    /// 編集欄・既定値のどちらの入力モードか判断する為のフラグ
    /// 既定値:false、編集欄:true
    /// </summary>
    private bool IsProductEditOrDefaultMode = false;
    /// <summary>
    /// Same meaning as the product flag but for the battery memo. Reads, writes and the focus
    /// handler set it; the key handler ignores input while it is false.
    /// </summary>
    private bool IsBatteryEditOrDefaultMode = false;

    /// <summary>
    /// 製品メモ：編集開始
    /// </summary>
    private void ProductMemoEdit()
    {
      // Switches from display to input and loads the current memo into the text box. The
      // placeholder explanation text is not copied, so a blank memo starts as an empty box.
      _ucXaml.ProductContents.Visibility = Visibility.Hidden;
      _ucXaml.ProductInput.Visibility = Visibility.Visible;
      _ucXaml.ProductMemoTextBox.Text = string.Empty;
      // The text block holds the placeholder exactly when the decoded memo was empty, so this
      // comparison tells real memo text apart from the blank state.
      if (_ucXaml.ProductMemoTextBlock.Text != UtilClass.GetResourcesString("ContentsAreaMemoExplain"))
      {
        _ucXaml.ProductMemoTextBox.Text = _ucXaml.ProductMemoTextBlock.Text;
      }
      _ucXaml.ProductMemoTextBox.Opacity = _ucXaml.ProductMemoTextBlock.Opacity;
      // バイト数カウント
      decimal byteCount = _memoEncoding.GetByteCount(_ucXaml.ProductMemoTextBox.Text);
      // Counted in bytes of the memo encoding, not characters. For example, 60 bytes on a
      // small-memo tool gives 60 > 52, so the counter turns red and save is disabled.
      bool isOverLimit = byteCount > _maxLengthTool;
      _ucXaml.ProductMemoCountTextBlock.Text = UtilClass.GetMemoCountText(byteCount, _maxLengthTool);
      if (isOverLimit)
      {
        _ucXaml.ProductMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_ERROR_COUNTER);
        _ucXaml.ProductCompleteButton.IsEnabled = false;
      }
      else
      {
        _ucXaml.ProductMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);
        _ucXaml.ProductCompleteButton.IsEnabled = true;
      }
      // In the blank state the counter is forced to zero, overriding the count just written above,
      // until the first focus clears the box.
      if (!IsProductEditOrDefaultMode)
      {
        _ucXaml.ProductMemoCountTextBlock.Text = UtilClass.GetMemoCountText(decimal.Zero, _maxLengthTool);
      }
    }

    /// <summary>
    /// 製品メモ：保存
    /// </summary>
    private void ProductInputComplete()
    {
      // Disabling save and reload before the unawaited write stops a second click from starting
      // another write; ShowToast re-enables both.
      _ucXaml.ProductCompleteButton.IsEnabled = false;
      WindowClass.SetReloadButtonIsEnabled(false);
      // Same flag that SetLoadedEditMode used to choose the 230- or 52-byte limit, so the chosen
      // writer matches the limit the user was held to.
      if (_singletonData.IsToolModelBigMemoProperty)
      {
        _ = WriteDataBigAsync();
      }
      else
      {
        _ = WriteDataSmallAsync();
      }
    }

    /// <summary>
    /// 製品メモ：キャンセル
    /// </summary>
    private void ProductInputCancel()
    {
      // Only swaps the panels back. The display text block is untouched, and the input box is
      // refilled from it on the next edit.
      _ucXaml.ProductContents.Visibility = Visibility.Visible;
      _ucXaml.ProductInput.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// 製品メモ：入力時のカウント更新
    /// </summary>
    private void ProductTextBoxKeyEvent()
    {
      // Key events before the first focus are ignored, so the blank-state box is not counted.
      if (!IsProductEditOrDefaultMode) return;
      // A static flag on the view takes priority: when it is set, the flag is cleared and a toast
      // is shown instead of recounting.
      if (MemoUserControl.IsEventTextChangedForProduct)
      {
        MemoUserControl.IsEventTextChangedForProduct = false;
        ShowToast("AlertDialog005Explain", ModeType.Product);
      }
      else
      {
        // Same count-and-gate logic as ProductMemoEdit, rerun on each key event so the save button
        // follows the limit while typing.
        decimal byteCount = _memoEncoding.GetByteCount(_ucXaml.ProductMemoTextBox.Text);
        bool isOverLimit = byteCount > _maxLengthTool;
        _ucXaml.ProductMemoCountTextBlock.Text = UtilClass.GetMemoCountText(byteCount, _maxLengthTool);
        if (isOverLimit)
        {
          _ucXaml.ProductMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_ERROR_COUNTER);
          _ucXaml.ProductCompleteButton.IsEnabled = false;
        }
        else
        {
          _ucXaml.ProductMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);
          _ucXaml.ProductCompleteButton.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// 製品メモ：フォーカス取得
    /// </summary>
    private void ProductTextBoxForcus()
    {
      // Runs once per blank state. The first focus makes the box fully opaque, clears it and turns
      // the flag on, so later key events are counted. A read or write that finds an empty memo
      // turns the flag off again.
      if (!IsProductEditOrDefaultMode)
      {
        _ucXaml.ProductMemoTextBox.Opacity = OPACITY_EDIT_TEXTBOX;
        _ucXaml.ProductMemoTextBox.Text = string.Empty;
        IsProductEditOrDefaultMode = true;
      }
    }

    /// <summary>
    /// バッテリメモ：編集開始
    /// </summary>
    private void BatteryMemoEdit()
    {
      // Battery counterpart of ProductMemoEdit, checked against the 20-byte battery limit.
      _ucXaml.BatteryContents.Visibility = Visibility.Hidden;
      _ucXaml.BatteryInput.Visibility = Visibility.Visible;
      _ucXaml.BatteryMemoTextBox.Text = string.Empty;
      if (_ucXaml.BatteryMemoTextBlock.Text != UtilClass.GetResourcesString("ContentsAreaMemoExplain"))
      {
        _ucXaml.BatteryMemoTextBox.Text = _ucXaml.BatteryMemoTextBlock.Text;
      }
      _ucXaml.BatteryMemoTextBox.Opacity = _ucXaml.BatteryMemoTextBlock.Opacity;
      // バイト数カウント
      decimal byteCount = _memoEncoding.GetByteCount(_ucXaml.BatteryMemoTextBox.Text);
      bool isOverLimit = byteCount > _maxLengthBattery;
      _ucXaml.BatteryMemoCountTextBlock.Text = UtilClass.GetMemoCountText(byteCount, _maxLengthBattery);
      if (isOverLimit)
      {
        _ucXaml.BatteryMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_ERROR_COUNTER);
        _ucXaml.BatteryCompleteButton.IsEnabled = false;
      }
      else
      {
        _ucXaml.BatteryMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);
        _ucXaml.BatteryCompleteButton.IsEnabled = true;
      }
      // Forces the counter to zero in the blank state, as on the product side.
      if (!IsBatteryEditOrDefaultMode)
      {
        _ucXaml.BatteryMemoCountTextBlock.Text = UtilClass.GetMemoCountText(decimal.Zero, _maxLengthBattery);
      }
    }

    /// <summary>
    /// バッテリメモ：保存
    /// </summary>
    private void BatteryInputComplete()
    {
      // Disables save and reload before the unawaited write; ShowToast re-enables them.
      _ucXaml.BatteryCompleteButton.IsEnabled = false;
      WindowClass.SetReloadButtonIsEnabled(false);
      _ = WriteDataBatteryAsync();
    }

    /// <summary>
    /// バッテリメモ：キャンセル
    /// </summary>
    private void BatteryInputCancel()
    {
      _ucXaml.BatteryContents.Visibility = Visibility.Visible;
      _ucXaml.BatteryInput.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// バッテリメモ：入力時のカウント更新
    /// </summary>
    private void BatteryTextBoxKeyEvent()
    {
      // Input is ignored until the first focus has switched the battery box out of the blank
      // state.
      if (!IsBatteryEditOrDefaultMode) return;
      if (MemoUserControl.IsEventTextChangedForBattery)
      {
        MemoUserControl.IsEventTextChangedForBattery = false;
        ShowToast("AlertDialog005Explain", ModeType.Battery);
      }
      else
      {
        // Counts bytes with a freshly fetched memo encoding rather than the cached field, then
        // gates save against the 20-byte limit.
        decimal byteCount = UtilClass.GetMemoEncoding().GetByteCount(_ucXaml.BatteryMemoTextBox.Text);
        bool isOverLimit = byteCount > _maxLengthBattery;
        _ucXaml.BatteryMemoCountTextBlock.Text = UtilClass.GetMemoCountText(byteCount, _maxLengthBattery);
        if (isOverLimit)
        {
          _ucXaml.BatteryMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_ERROR_COUNTER);
          _ucXaml.BatteryCompleteButton.IsEnabled = false;
        }
        else
        {
          _ucXaml.BatteryMemoCountTextBlock.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(FONT_COLOR_COUNTER);
          _ucXaml.BatteryCompleteButton.IsEnabled = true;
        }
      }
    }

    /// <summary>
    /// バッテリメモ：フォーカス取得
    /// </summary>
    private void BatteryTextBoxForcus()
    {
      // First focus in the blank state clears the box, makes it opaque and turns on counting of
      // key events.
      if (!IsBatteryEditOrDefaultMode)
      {
        _ucXaml.BatteryMemoTextBox.Opacity = OPACITY_EDIT_TEXTBOX;
        _ucXaml.BatteryMemoTextBox.Text = string.Empty;
        IsBatteryEditOrDefaultMode = true;
      }
    }
    #endregion 入力モードのメソッド

    #region ツール提供：リクエスト
    private App _app = Application.Current as App;
    /// <summary>
    /// Set once in the constructor and used for the byte counts that gate the save buttons.
    /// </summary>
    private Encoding _memoEncoding;
    /// <summary>
    /// Holds the last four tokens of the most recent big-memo or small-memo-2 read, as bytes in
    /// response order. Writes send them reversed ahead of the text, so a successful read must come
    /// before any product write.
    /// </summary>
    private List<byte> _saveByteTool = new List<byte>();
    /// <summary>
    /// Same role as the tool tail bytes, filled by ReadBatteryMemo and sent reversed by
    /// WriteBatteryMemo.
    /// </summary>
    private List<byte> _saveByteBattery = new List<byte>();
    /// <summary>
    /// Hex text of the two small-memo halves; ReadDataAsync and WriteDataSmallAsync decode them
    /// joined as half 1 followed by half 2.
    /// </summary>
    private string _responseSmallMemo1 = string.Empty;
    private string _responseSmallMemo2 = string.Empty;
    /// <summary>
    /// Limits that the edit and key handlers compare against; both stay 0 until SetLoadedEditMode
    /// has run.
    /// </summary>
    private int _maxLengthTool = 0;
    private int _maxLengthBattery = 0;

    // ピン
    private string _toolPinFlagValue = string.Empty;
    /// <summary>
    /// Filled only by the collate reads and compared with the singleton's values to detect a
    /// swapped device before a write.
    /// </summary>
    private string _toolPinValue = string.Empty;
    private string _batteryMonitorFlagValue = string.Empty;
    private string _batteryPinFlagValue = string.Empty;
    private string _batteryPinValue = string.Empty;

    // フリーランバー 画像の横幅
    private int _driverImageAreaWidth = DefineClass.DriverImageAreaWidth;

    /// <summary>
    /// 読み込み
    /// </summary>
    public async Task ReadDataAsync()
    {
      // 背景非活性化
      WindowClass.SetReloadButtonIsEnabled(false);
      // データ再取得
      if (WindowClass.IsReloadingInProgress)
      {
        // プログレスダイアログ表示
        WindowClass.NeedNavigateChange = false;
        // Only the reload path shows the progress dialog and asks the main view model to fetch the
        // device data again before the memos are read.
        WindowClass.ShowProgressbarDialog();
        MainWindowViewModel mainVm = WindowClass.GetMainViewModel();
        // If the fetch fails, the dialog is finished and closed and no memo is read; the reload
        // button stays disabled.
        bool isReGetData = await mainVm.ReGetDataAsync();
        if (!isReGetData)
        {
          WindowClass.ProceedProgressbar(true);
          WindowClass.CloseProgressbarDialog();
          return;
        }
        // For a bare adapter the dialog is closed and the menu enabled here, but the method does
        // not return and goes on to the battery read in the switch below.
        if (_singletonData.ConnectMachineTypeProperty == SingletonDataModel.ConnectMachineType.Adapter)
        {
          WindowClass.ProceedProgressbar(true);
          WindowClass.CloseProgressbarDialog();
          mainVm.SetEnableMenu();
        }
        // MVG/XGT
        if (_singletonData.IsXgtAdaptorProperty)
        {
          // The menu is also enabled for XGT adapters; this check is independent of the adapter
          // case above.
          mainVm.SetEnableMenu();
        }
      }
      else
      {
        // The first load waits one second before its first serial request instead of refetching
        // data.
        await Task.Delay(1000);
      }

      // 大メモ/小メモ表示
      bool IsBatteryMemo = false;
      // Tool-with-battery connections read the product memo and then the battery memo; every other
      // type reads only the battery memo.
      switch (_singletonData.ConnectMachineTypeProperty)
      {
        case SingletonDataModel.ConnectMachineType.ToolA_Adapter_Battery:
        case SingletonDataModel.ConnectMachineType.ToolB_Adapter_Battery:
          if (_singletonData.IsToolModelBigMemoProperty)
          {
            // ContentsBodyAreaが MemoUserControlでなければ中止
            if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl))
            {
              WindowClass.ProceedProgressbar(true);
              WindowClass.CloseProgressbarDialog();
              return;
            }
            // メモ：大
            bool IsToolBigMemo = await ReadToolBigMemo();
            // Any failed read finishes and closes the progress dialog and skips SetLoadedEditMode,
            // so both edit buttons stay disabled.
            if (!IsToolBigMemo)
            {
              WindowClass.ProceedProgressbar(true);
              WindowClass.CloseProgressbarDialog();
              return;
            }
            // Advanced with false after each successful step; the true call comes only right
            // before the dialog closes.
            WindowClass.ProceedProgressbar(false);
          }
          else
          {
            // ContentsBodyAreaが MemoUserControlでなければ中止
            if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl))
            {
              WindowClass.ProceedProgressbar(true);
              WindowClass.CloseProgressbarDialog();
              return;
            }
            // メモ：小1
            bool IsToolSmallMemo1 = await ReadToolSmallMemo1();
            // Re-checked after the await because the user can navigate away during a serial
            // exchange; the half-filled view is then left alone.
            if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl) || !IsToolSmallMemo1)
            {
              WindowClass.ProceedProgressbar(true);
              WindowClass.CloseProgressbarDialog();
              return;
            }
            WindowClass.ProceedProgressbar(false);

            // メモ：小2
            bool IsToolSmallMemo2 = await ReadToolSmallMemo2();
            if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl) || !IsToolSmallMemo2)
            {
              WindowClass.ProceedProgressbar(true);
              WindowClass.CloseProgressbarDialog();
              return;
            }
            WindowClass.ProceedProgressbar(false);
            // メモ：16進数→Shift-Jis変換
            string memo = UtilClass.Convert16ToShiftJIs(_responseSmallMemo1 + _responseSmallMemo2);
            // An empty decode means the product memo is blank: the flag goes false and the
            // placeholder text is shown instead.
            if (memo.Length == 0)
            {
              // 製品メモの編集フラグにfalse
              IsProductEditOrDefaultMode = false;
              memo = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
            }
            else
            {
              // 製品メモの編集フラグにtrue
              IsProductEditOrDefaultMode = true;
            }
            // メモ表示
            _ucXaml.ProductMemoTextBlock.Text = memo;
            OutputLogsModel.DebugLog("メモ(小): " + memo);
          }
          // ContentsBodyAreaが MemoUserControlでなければ中止
          if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl))
          {
            WindowClass.ProceedProgressbar(true);
            WindowClass.CloseProgressbarDialog();
            return;
          }
          // バッテリ
          IsBatteryMemo = await ReadBatteryMemo();
          // The battery read refreshes the battery text block, the battery flag and the battery
          // tail bytes used by the next battery write.
          if (!IsBatteryMemo)
          {
            WindowClass.ProceedProgressbar(true);
            WindowClass.CloseProgressbarDialog();
            return;
          }
          WindowClass.ProceedProgressbar(false);
          break;
        // Includes the adapter-only and ToolB_Adapter types, where the battery memo is still read
        // even if SetLoadedEditMode later hides its edit button.
        default:
          // ContentsBodyAreaが MemoUserControlでなければ中止
          if (!(_mainWindow.ContentsBodyArea.Content is MemoUserControl))
          {
            WindowClass.ProceedProgressbar(true);
            WindowClass.CloseProgressbarDialog();
            return;
          }
          // バッテリ
          IsBatteryMemo = await ReadBatteryMemo();
          if (!IsBatteryMemo)
          {
            WindowClass.ProceedProgressbar(true);
            WindowClass.CloseProgressbarDialog();
            return;
          }
          WindowClass.ProceedProgressbar(false);
          break;
      }
      // 製品
      SetLoadedEditMode(ModeType.Product);
      // バッテリ
      SetLoadedEditMode(ModeType.Battery);
      // プログレスダイアログを非表示 ~ コントロール可に
      WindowClass.ProceedProgressbar(true);
      // Reached only when every read succeeded; this closes the dialog that the early returns
      // above would also have closed.
      WindowClass.CloseProgressbarDialog();
    }

    /// <summary>
    /// 書き込み：製品
    /// </summary>
    private async Task WriteDataBigAsync()
    {
      // 入れ替えチェック
      bool isNotChangedConnectedDevice = await IsNotChangedConnectedDevice(true, false);
      // A failed check returns without a toast, so the save and reload buttons stay disabled until
      // something else re-enables them.
      if (!isNotChangedConnectedDevice)
      {
        return;
      }
      // メモ：大
      string textString = UtilClass.ConvertLfToCrlf(_ucXaml.ProductMemoTextBox.Text, NewlineCharacterType.CrlfToLf);
      // The line-ending conversion runs before the write, and the converted text is also what the
      // read-back is compared against.
      bool IsToolBigMemo = await WriteToolBigMemo(textString);
      if (!IsToolBigMemo)
      {
        ShowToast("AlertDialog004Explain", ModeType.Product);
        return;
      }
      // メモ確認-大
      IsToolBigMemo = await ReadToolBigMemo();
      // The read-back's result is not checked; if it fails, the text block keeps its old text and
      // the comparison below decides the outcome.
      string editString = textString;
      if (editString == string.Empty)
      {
        // 黒字(メモのブランク判定)
        editString = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // On a mismatch the input panel stays open with the user's text, so they can retry or
      // cancel.
      if (_ucXaml.ProductMemoTextBlock.Text != editString)
      {
        ShowToast("AlertDialog004Explain", ModeType.Product);
        return;
      }
      // 画面処理
      ShowToast("AlertDialog006Explain", ModeType.Product);
      // Success returns to the display panel and shows the unconverted box text, or the
      // placeholder with the flag off when it is empty.
      _ucXaml.ProductContents.Visibility = Visibility.Visible;
      _ucXaml.ProductInput.Visibility = Visibility.Hidden;
      _ucXaml.ProductMemoTextBlock.Text = _ucXaml.ProductMemoTextBox.Text;
      // ここから下は画面の入力を受け取ったビジネス系ロジック
      if (_ucXaml.ProductMemoTextBox.Text.Length == 0)
      {
        IsProductEditOrDefaultMode = false;
        _ucXaml.ProductMemoTextBlock.Text = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // 透過率の変更
      if (!IsProductEditOrDefaultMode)
      {
        _ucXaml.ProductMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
      else
      {
        _ucXaml.ProductMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
    }

    /// <summary>
    /// 書き込み：製品
    /// </summary>
    private async Task WriteDataSmallAsync()
    {
      // 入れ替えチェック
      bool isNotChangedConnectedDevice = await IsNotChangedConnectedDevice(true, false);
      // Same swap check as the big-memo path, limited to the product.
      if (!isNotChangedConnectedDevice)
      {
        return;
      }
      // メモ：小
      string textString = UtilClass.ConvertLfToCrlf(_ucXaml.ProductMemoTextBox.Text, NewlineCharacterType.CrlfToLf);
      // Converted with the 52-byte small limit before the bytes are split across the two halves.
      byte[] option = _serialPortService.ConvertOptionDataForPost(
        textString, PRODUCT_MAX_BYTE_S, true
        );
      // Half 2 gets the four saved tail bytes reversed followed by the first 24 text bytes, and
      // half 1 gets the rest. With 52 text bytes that is 4+24 bytes for half 2 and 28 for half 1.
      List<byte> memo1 = new List<byte>();
      List<byte> memo2 = new List<byte>();
      // Needs at least four bytes from a previous successful tool read; with fewer, the list
      // indexer throws.
      memo2.Add(_saveByteTool[3]);
      memo2.Add(_saveByteTool[2]);
      memo2.Add(_saveByteTool[1]);
      memo2.Add(_saveByteTool[0]);
      // Index 24 is the split point: bytes 0..23 go to half 2 and bytes 24 onward go to half 1.
      for (int i = 0; i < option.Length; i++)
      {
        if (i < 24)
        {
          memo2.Add(option[i]);
        }
        else
        {
          memo1.Add(option[i]);
        }
      }
      //メモ：小1
      bool IsToolSmallMemo1 = await WriteToolSmallMemo1(memo1.ToArray());
      //メモ：小2
      bool IsToolSmallMemo2 = await WriteToolSmallMemo2(memo2.ToArray());
      // Both halves are always posted, half 1 first; the write fails if either post fails.
      if (!IsToolSmallMemo1 || !IsToolSmallMemo2)
      {
        ShowToast("AlertDialog004Explain", ModeType.Product);
        return;
      }
      // メモ確認-小1
      IsToolSmallMemo1 = await ReadToolSmallMemo1();
      // メモ確認-小2
      IsToolSmallMemo2 = await ReadToolSmallMemo2();
      // メモ:16進数→Shift-Jis変換
      string memo = UtilClass.Convert16ToShiftJIs(_responseSmallMemo1 + _responseSmallMemo2);
      // The read-back refreshes both hex halves and the edit flag exactly as ReadDataAsync does,
      // so the display matches the device before the comparison.
      if (memo.Length == 0)
      {
        IsProductEditOrDefaultMode = false;
        memo = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      else
      {
        IsProductEditOrDefaultMode = true;
      }
      // メモ表示
      _ucXaml.ProductMemoTextBlock.Text = memo;
      string editString = textString;
      if (editString == string.Empty)
      {
        // 黒字(メモのブランク判定)
        editString = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // Compares the decoded read-back with the converted input, or with the placeholder text when
      // the input was empty.
      if (_ucXaml.ProductMemoTextBlock.Text != editString)
      {
        ShowToast("AlertDialog004Explain", ModeType.Product);
        return;
      }
      // 画面処理
      ShowToast("AlertDialog006Explain", ModeType.Product);
      _ucXaml.ProductContents.Visibility = Visibility.Visible;
      _ucXaml.ProductInput.Visibility = Visibility.Hidden;
      // Shows the box text as typed; the lines below swap in the placeholder for an empty memo.
      _ucXaml.ProductMemoTextBlock.Text = _ucXaml.ProductMemoTextBox.Text;
      // ここから下は画面の入力を受け取ったビジネス系ロジック
      if (_ucXaml.ProductMemoTextBox.Text.Length == 0)
      {
        IsProductEditOrDefaultMode = false;
        _ucXaml.ProductMemoTextBlock.Text = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // 透過率の変更
      if (!IsProductEditOrDefaultMode)
      {
        _ucXaml.ProductMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
      else
      {
        _ucXaml.ProductMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
    }

    #region ツールメモ情報取得_メモ：大
    /// <summary>
    /// ツールメモ情報取得_メモ：大
    /// </summary>
    private async Task<bool> ReadToolBigMemo()
    {
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolBigMemo");
      // Sent with the receive timeout; any status other than OK returns false without touching the
      // display or the tail bytes.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolBigMemo,
      DefineClass.ReceivedTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        // Returns false when UtilClass.GetSplitOption returns null, before the tail-byte list is
        // cleared.
        if (target == null) return false;
        // データ抽出
        _saveByteTool.Clear();
        StringBuilder sb = new StringBuilder();
        // Every token except the last four is memo hex, and the last four become tail bytes. A
        // 10-token reply gives text from tokens 0..5 and tail bytes from tokens 6..9.
        for (int i = 0; i < target.Length; i++)
        {
          if (i < target.Length - 4)
          {
            sb.Append(target[i]);
          }
          else
          {
            // データをコレクションに保持(16進数に変換)
            _saveByteTool.Add(Convert.ToByte(UtilClass.Convert16xTo10x(target[i])));
          }
        }
        // メモ：16進数→Shift-Jis変換
        string memo = UtilClass.Convert16ToShiftJIs(sb.ToString());
        // Sets the product edit flag as a side effect, so every big-memo read also decides whether
        // the next edit starts in the blank state.
        if (memo.Length == 0)
        {
          IsProductEditOrDefaultMode = false;
          memo = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
        }
        else
        {
          IsProductEditOrDefaultMode = true;
        }
        // メモ表示
        _ucXaml.ProductMemoTextBlock.Text = memo;

        OutputLogsModel.DebugLog("メモ(大): " + memo);
        // True means the text block and the tail bytes were both refreshed from this reply.
        return true;
      }
      return false;
    }
    #endregion ツールメモ情報取得_メモ：大

    #region ツールメモ情報提供_メモ：大
    /// <summary>
    /// ツールメモ情報提供_メモ：大
    /// </summary>
    private async Task<bool> WriteToolBigMemo(string memo)
    {
      // 大メモ
      byte[] option = _serialPortService.ConvertOptionDataForPost(
        memo, PRODUCT_MAX_BYTE, true
        );
      // Payload layout: tail bytes in reverse read order, then the converted text. Saved bytes
      // a,b,c,d are sent as d,c,b,a.
      List<byte> memoList = new List<byte>();
      memoList.Add(_saveByteTool[3]);
      memoList.Add(_saveByteTool[2]);
      memoList.Add(_saveByteTool[1]);
      memoList.Add(_saveByteTool[0]);
      for (int i = 0; i < option.Length; i++)
      {
        memoList.Add(option[i]);
      }

      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostToolBigMemo");
      var res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolBigMemo,
        memoList.ToArray(), DefineClass.SendTimeoutMilliseconds
        );
      // Only an OK status counts as success; the caller verifies content separately by reading
      // back.
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        return true;
      }
      return false;
    }
    #endregion ツールメモ情報提供_メモ：大

    #region ツールメモ情報取得メモ：小
    /// <summary>
    /// ツールメモ情報取得_メモ：小1
    /// </summary>
    private async Task<bool> ReadToolSmallMemo1()
    {
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolSmallMemo1");
      // Uses the send timeout, unlike the other reads, which use the receive timeout.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolSmallMemo1,
      DefineClass.SendTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        if (target == null) return false;
        // データ抽出
        StringBuilder sb = new StringBuilder();
        // Unlike half 2, every token of half 1 is memo text, and the tail bytes are left
        // untouched.
        for (int i = 0; i < target.Length; i++)
        {
          sb.Append(target[i]);
        }
        // Kept until the next read of half 1 and joined ahead of half 2 when decoding.
        _responseSmallMemo1 = sb.ToString();
        return true;
      }
      return false;
    }
    /// <summary>
    /// ツールメモ情報取得メモ：小2
    /// </summary>
    private async Task<bool> ReadToolSmallMemo2()
    {
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolSmallMemo2");
      // Mirrors the big-memo read: the text portion goes into a string and the last four tokens
      // replace the tool tail bytes.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolSmallMemo2,
      DefineClass.ReceivedTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        if (target == null) return false;
        // データ抽出
        _saveByteTool.Clear();
        // Clearing before the loop means a later product write uses only this reply's tail bytes.
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < target.Length; i++)
        {
          if (i < target.Length - 4)
          {
            sb.Append(target[i]);
          }
          else
          {
            // データをコレクションに保持(16進数に変換)
            _saveByteTool.Add(Convert.ToByte(UtilClass.Convert16xTo10x(target[i])));
          }
        }
        // Only the text portion is kept; the decode and display happen in the callers.
        _responseSmallMemo2 = sb.ToString();
        return true;
      }
      return false;
    }
    #endregion ツールメモ情報取得メモ：小

    #region ツールメモ情報提供_メモ：小
    /// <summary>
    /// ツールメモ情報提供_メモ：小1
    /// </summary>
    private async Task<bool> WriteToolSmallMemo1(byte[] optionTextByte)
    {
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostToolSmallMemo1");
      // The bytes are posted exactly as given; splitting and the tail-byte prefix are done by
      // WriteDataSmallAsync.
      var res1 = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolSmallMemo1,
        optionTextByte, DefineClass.ReceivedTimeoutMilliseconds
        );
      if (res1.Item1 == SerialPortService.CommandStatus.OK)
      {
        return true;
      }
      return false;
    }
    /// <summary>
    /// ツールメモ情報提供_メモ：小2
    /// </summary>
    private async Task<bool> WriteToolSmallMemo2(byte[] optionTextByte)
    {
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostToolSmallMemo2");
      // Posted second; the caller checks both results together.
      var res2 = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostToolSmallMemo2,
        optionTextByte, DefineClass.ReceivedTimeoutMilliseconds
        );
      if (res2.Item1 == SerialPortService.CommandStatus.OK)
      {
        return true;
      }
      return false;
    }
    #endregion ツールメモ情報提供_メモ：小

    #region バッテリメモ
    /// <summary>
    /// 書き込み：バッテリ
    /// </summary>
    private async Task WriteDataBatteryAsync()
    {
      // 入れ替えチェック
      bool isNotChangedConnectedDevice = await IsNotChangedConnectedDevice(false, true);
      // Only the battery pins are re-checked before a battery write.
      if (!isNotChangedConnectedDevice)
      {
        return;
      }
      // メモ
      bool IsBatteryMemo = await WriteBatteryMemo(_ucXaml.BatteryMemoTextBox.Text);
      // The box text is passed unchanged, without the line-ending conversion the product writes
      // apply.
      if (!IsBatteryMemo)
      {
        ShowToast("AlertDialog004Explain", ModeType.Battery);
        return;
      }
      // メモ確認
      IsBatteryMemo = await ReadBatteryMemo();
      /* 入力した文字列 != 表示(黒)*/
      string editString = _ucXaml.BatteryMemoTextBox.Text;
      // An empty input is compared against the placeholder, because the read-back shows the
      // placeholder for a blank memo.
      if (editString == string.Empty)
      {
        // 黒字(メモのブランク判定)
        editString = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // ReadBatteryMemo has just refreshed the text block, so this compares what the device now
      // holds with what was typed.
      if (_ucXaml.BatteryMemoTextBlock.Text != editString)
      {
        ShowToast("AlertDialog004Explain", ModeType.Battery);
        return;
      }
      // 画面処理
      ShowToast("AlertDialog006Explain", ModeType.Battery);
      _ucXaml.BatteryContents.Visibility = Visibility.Visible;
      _ucXaml.BatteryInput.Visibility = Visibility.Hidden;
      // On success the display shows the typed text, or the placeholder with the flag off when it
      // is empty.
      _ucXaml.BatteryMemoTextBlock.Text = _ucXaml.BatteryMemoTextBox.Text;
      // ここから下は画面の入力を受け取ったビジネス系ロジック
      if (_ucXaml.BatteryMemoTextBlock.Text.Length == 0)
      {
        IsBatteryEditOrDefaultMode = false;
        _ucXaml.BatteryMemoTextBlock.Text = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
      }
      // 透過率の変更
      if (!IsBatteryEditOrDefaultMode)
      {
        _ucXaml.BatteryMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
      else
      {
        _ucXaml.BatteryMemoTextBlock.Opacity = OPACITY_READONLY_TEXTBOX; // 不透明度：60%
      }
    }

    #region バッテリメモ情報取得
    /// <summary>
    /// バッテリメモ情報取得
    /// </summary>

    private async Task<bool> ReadBatteryMemo()
    {
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryMemo");
      // Like the tool reads, a non-OK status or a null split returns false and keeps the previous
      // display and tail bytes.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetBatteryMemo,
      DefineClass.ReceivedTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        if (target == null) return false;
        // データ抽出
        _saveByteBattery.Clear();
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < target.Length; i++)
        {
          // Only text tokens are rewritten from FF to 00 before decoding; the four tail tokens are
          // kept as they are.
          if (i < target.Length - 4)
          {
            // 醸成するとFFで表示されるため00に変換
            if (target[i].Equals("FF")) target[i] = "00";
            sb.Append(target[i]);
          }
          else
          {
            // データをコレクションに保持(16進数に変換)
            _saveByteBattery.Add(Convert.ToByte(UtilClass.Convert16xTo10x(target[i])));
          }
        }
        // The decoded text sets the battery edit flag and the display the same way the product
        // reads do.
        string memo = UtilClass.Convert16ToShiftJIs(sb.ToString());
        if (memo.Length == 0)
        {
          IsBatteryEditOrDefaultMode = false;
          memo = UtilClass.GetResourcesString("ContentsAreaMemoExplain");
        }
        else
        {
          IsBatteryEditOrDefaultMode = true;
        }
        // メモ表示
        _ucXaml.BatteryMemoTextBlock.Text = memo;

        OutputLogsModel.DebugLog("バッテリメモ: " + memo);
        return true;
      }
      return false;
    }
    #endregion バッテリメモ情報取得

    #region バッテリメモ情報提供
    /// <summary>
    /// バッテリメモ情報提供
    /// </summary>
    private async Task<bool> WriteBatteryMemo(string memo)
    {
      // メモ
      byte[] option = _serialPortService.ConvertOptionDataForPost(
        memo, BATTERY_MAX_BYTE, true
        );
      // Same layout as the product write: the four battery tail bytes reversed, then the text
      // converted with the 20-byte limit.
      List<byte> memoList = new List<byte>();
      memoList.Add(_saveByteBattery[3]);
      memoList.Add(_saveByteBattery[2]);
      memoList.Add(_saveByteBattery[1]);
      memoList.Add(_saveByteBattery[0]);
      for (int i = 0; i < option.Length; i++)
      {
        memoList.Add(option[i]);
      }

      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "PostBatteryMemo");
      var res = await _serialPortService.PostSendCommandAsync(SendCommandClass.PostBatteryMemo,
      memoList.ToArray(), DefineClass.ReceivedTimeoutMilliseconds
      );
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        return true;
      }
      return false;
    }
    #endregion バッテリメモ情報提供
    #endregion バッテリメモ

    /// <summary>
    /// Returns true only when each requested device's freshly read pin values equal those stored in
    /// the singleton. The product is checked before the battery, and the first failure stops the
    /// check.
    /// </summary>
    private async Task<bool> IsNotChangedConnectedDevice(bool isTargetProduct, bool isTargetBattery)
    {
      bool isReadBatteryPinData = false;
      bool isReadToolPinData = false;
      if (isTargetProduct)
      {
        // 製品のピンを正しく読み込めているか
        isReadToolPinData = await ReadToolSmallMemo2ForCollate();
        // A read failure returns false without raising the device error code.
        if (!isReadToolPinData) return false;
        // Both flag and value must match; these fields are reset to empty by the read, so a reply
        // without those positions can only match empty stored values.
        if (!
          (_singletonData.ToolCPinFlagProperty.Equals(_toolPinFlagValue) &&
          _singletonData.ToolCPinVaueProperty.Equals(_toolPinValue))
          )
        {
          OutputLogsModel.DebugLog("製品の入れ替えを検知");
          // Reports the swap through the serial service's error-code handling before returning
          // false.
          _serialPortService.CheckErrorCode("FF61");
          return false;
        }

      }
      if (isTargetBattery)
      {
        // バッテリのピンを正しく読み込めているか
        isReadBatteryPinData = await ReadBatteryMemoForCollate();
        // The battery check has three parts: monitor flag, pin flag and pin value must all match.
        if (!isReadBatteryPinData) return false;
        if (!
          (_singletonData.BatteryMonitorFlagProperty.Equals(_batteryMonitorFlagValue) &&
          _singletonData.BatteryPinFlagProperty.Equals(_batteryPinFlagValue) &&
          _singletonData.BatteryPinVaueProperty.Equals(_batteryPinValue))
          )
        {
          OutputLogsModel.DebugLog("バッテリの入れ替えを検知");
          _serialPortService.CheckErrorCode("FF61");
          return false;
        }
      }
      return true;
    }

    // ツールメモ情報取得
    private async Task<bool> ReadToolSmallMemo2ForCollate()
    {
      // 製品では小メモ使用、そのため2を使用
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetToolSmallMemo2");
      // Re-reads small memo 2 only to extract the pin; it changes neither the tool tail bytes nor
      // the memo display.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetToolSmallMemo2,
      DefineClass.ReceivedTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        if (target == null) return false;
        // Cleared first so a short reply leaves empty values rather than stale ones from an
        // earlier check.
        _toolPinFlagValue = string.Empty;
        _toolPinValue = string.Empty;
        // データ抽出
        for (int i = 0; i < target.Length; i++)
        {
          // Only the last four indices are examined. Both fields are filled only for a 28- or
          // 29-token reply; with 29, the tail is indices 25..28.
          if (i < target.Length - 4)
          {
            // どうもしない
          }
          else
          {
            switch (i)
            {
              case 25:
                // 25　ピンフラグの開始位置
                _toolPinFlagValue = target[i];
                break;
              case 26:
                // The value uses tokens 26 and 27 joined, converted by UtilClass and left-padded
                // to four characters for comparison with the singleton.
                string pin = target[i] + target[i + 1];
                _toolPinValue = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                break;
            }
          }
        }
        return true;
      }
      return false;
    }

    // バッテリメモ情報取得
    private async Task<bool> ReadBatteryMemoForCollate()
    {
      // メモ取得
      OutputLogsModel.SendReceiveWriteLog(OutputLogsModel.SendReceiveStatusType.CommandDefineName, "GetBatteryPin");
      // Uses its own pin command rather than the battery memo command, and changes only the three
      // battery pin fields.
      var res = await _serialPortService.SendHexCommandAsync(SendCommandClass.GetBatteryPin,
      DefineClass.ReceivedTimeoutMilliseconds);
      if (res.Item1 == SerialPortService.CommandStatus.OK)
      {
        string responseValue = res.Item2;
        // データ分解
        string[] target = UtilClass.GetSplitOption(responseValue, true);
        if (target == null) return false;
        // Reset so a reply of the wrong length cannot leave older values behind.
        _batteryMonitorFlagValue = string.Empty;
        _batteryPinFlagValue = string.Empty;
        _batteryPinValue = string.Empty;
        // データ抽出
        for (int i = 0; i < target.Length; i++)
        {
          if (i < target.Length - 4)
          {
            // どうもしない
          }
          else
          {
            // Only a 24-token reply reaches all three cases, since its tail is exactly indices
            // 20..23.
            switch (i)
            {
              case 20:
                // 20　バッテリ種類選択モードフラグ
                _batteryMonitorFlagValue = target[i];
                break;
              case 21:
                // 21　ピンフラグの開始位置(負極側)
                _batteryPinFlagValue = target[i];
                break;
              // The pin value joins tokens 22 and 23 and left-pads the converted result to four
              // characters.
              case 22:
                string pin = target[i] + target[i + 1];
                _batteryPinValue = UtilClass.ConvertLeftZeroPadding(4, UtilClass.Convert16xTo10x(pin).ToString());
                break;
            }
          }
        }
        return true;
      }
      return false;
    }
    #endregion ツール提供：リクエスト

    #region Enumクラス
    /// <summary>
    /// モード
    /// </summary>
    enum ModeType
    {
      /// <summary>
      /// Selects which panel, limit, toast grid and edit button the shared helpers act on.
      /// </summary>
      Product = 0,
      Battery = 1,
    }
    #endregion
  }
}
