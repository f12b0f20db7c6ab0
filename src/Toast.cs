/*
 * Shows a short, self-closing notification: a dark rounded box with an optional bold title above
 * the message text. The constructor builds a separate inner popup once, holding a border and a
 * text block, and Open refills the text, positions the popup and starts a three-second timer whose
 * tick closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace FennoNia
{
    /// <summary>
    /// The class derives from Popup, but the message is shown through the inner popup in _popup;
    /// the instance's own popup properties are not set in this code.
    /// </summary>
    class Toast : Popup
    {
        private Popup _popup;
        private Popup Popup
        {
            get { return _popup; }
            set { _popup = value; }
        }
        /// <summary>
        /// Holds the pending auto-close timer; it is null when no close is scheduled and is
        /// replaced on every Open.
        /// </summary>
        DispatcherTimer _timer;
        private TextBlock TextBlock { get; }
        private Border Border { get; }
        private Thickness _messagePadding;
        private Rect _placementRectangle;

        public Thickness MessagePadding
        {
            get
            {
                return _messagePadding;
            }
            set
            {
                _messagePadding = value;
            }
        }

        public Rect MessagePlacementRectangle
        {
            get
            {
                return _placementRectangle;
            }
            set
            {
                _placementRectangle = value;
            }
        }

        public Toast()
        {
            // StaysOpen keeps clicks elsewhere from closing the popup, so it closes only on the
            // timer tick, a mouse press on it, or the next Open.
            Popup = new()
            {
                IsOpen = false,
                StaysOpen = true,
                AllowsTransparency = true,
                PopupAnimation = PopupAnimation.Fade,
                Focusable = true
            };

            Border = new Border()
            {
                Background = (SolidColorBrush)new BrushConverter().ConvertFrom("#282828"),
                BorderBrush = new SolidColorBrush(Colors.Black) { Opacity = 0.2 },
                BorderThickness = new Thickness(1),
                Margin = new Thickness(20),
                CornerRadius = new CornerRadius(7),
                Effect = new DropShadowEffect()
                {
                    Direction = 0,
                    BlurRadius = 21,
                    Opacity = 0.4,
                    Color = Colors.Black
                },
                Width = 320,
                Height = 36,
            };

            var textBlockBack = (SolidColorBrush)new BrushConverter().ConvertFrom("#282828");
            textBlockBack.Opacity = 1;
            TextBlock = new TextBlock()
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFF"),
                Background = textBlockBack,
                FontFamily = new FontFamily("Yu Gothic UI"),
                FontSize = 14
            };

            Popup.Child = Border;
            Border.Child = TextBlock;

            // A mouse press closes the popup early; the timer still runs and its later tick just
            // sets IsOpen to false again.
            Popup.MouseDown += (sender, args) => Popup.IsOpen = false;
        }

        public void Open(string title, string text, UIElement target = null)
        {
            Popup.IsOpen = false;

            TextBlock.Inlines.Clear();

            if (!string.IsNullOrWhiteSpace(title))
            {
                TextBlock.Inlines.Add(new Bold(new Run(title)));
            }

            if (!string.IsNullOrWhiteSpace(text))
            {
                // A line break is added only after a title, so a call with title "Saved" and text
                // "3 files" gives a bold "Saved" over "3 files".
                if (TextBlock.Inlines.Count > 0) TextBlock.Inlines.Add(new LineBreak());

                TextBlock.Inlines.Add(new Run(text));
                // Padding is set only when there is body text, so a title-only message keeps the
                // padding from the last call.
                TextBlock.Padding = MessagePadding;
            }

            Popup.PlacementTarget = target;
            Popup.Placement = PlacementMode.Center;
            Popup.PlacementRectangle = MessagePlacementRectangle;

            Popup.IsOpen = true;
            // Stopping the previous timer keeps an earlier message's tick from closing this one
            // before its own three seconds are up.
            _timer?.Stop();
            _timer = new DispatcherTimer();
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.Tick += OnTimedEvent;
            _timer.Start();
        }

        /// <summary>
        /// Stops and drops the timer after the first tick, so each Open closes the popup once.
        /// </summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            Popup.IsOpen = false;
            _timer.Stop();
            _timer = null;
        }
    }
}
