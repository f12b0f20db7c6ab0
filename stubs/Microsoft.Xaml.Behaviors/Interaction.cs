// Stand-in for Microsoft.Xaml.Behaviors (not served here): Interaction.Triggers with EventTrigger and
// InvokeCommandAction, so that a view's events run its view model's commands. The triggers and
// actions are freezables held by the element, so their bindings see its DataContext and names.
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors
{
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    public class TriggerCollection : FreezableCollection<EventTrigger>
    {
        private readonly DependencyObject _associatedObject;

        public TriggerCollection(DependencyObject associatedObject)
        {
            _associatedObject = associatedObject;
            ((INotifyCollectionChanged)this).CollectionChanged += (sender, e) =>
            {
                // Only added triggers are attached; a trigger removed from the collection keeps
                // its event handler, whereas the library detaches removed triggers.
                foreach (EventTrigger trigger in e.NewItems ?? Array.Empty<EventTrigger>())
                {
                    trigger.Attach(_associatedObject);
                }
            };
        }
    }

    [ContentProperty("Actions")]
    public class EventTrigger : Freezable
    {
        private static readonly DependencyProperty ActionsProperty = DependencyProperty.Register(
            "Actions", typeof(FreezableCollection<InvokeCommandAction>), typeof(EventTrigger));

        public EventTrigger()
        {
            SetValue(ActionsProperty, new FreezableCollection<InvokeCommandAction>());
        }

        public string EventName { get; set; }

        public FreezableCollection<InvokeCommandAction> Actions => (FreezableCollection<InvokeCommandAction>)GetValue(ActionsProperty);

        /// <summary>
        /// Subscribes to the event named EventName on the element. Other events than Loaded are
        /// subscribed once the element has loaded: a window is sized and activated, and its
        /// controls get their first values, before its Loaded command has run.
        /// </summary>
        internal void Attach(DependencyObject associatedObject)
        {
            if (EventName != "Loaded" && associatedObject is FrameworkElement element && !element.IsLoaded)
            {
                RoutedEventHandler onLoaded = null;
                onLoaded = (sender, e) =>
                {
                    element.Loaded -= onLoaded;
                    Attach(element);
                };
                element.Loaded += onLoaded;
                return;
            }

            EventInfo eventInfo = associatedObject.GetType().GetEvent(EventName);
            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(associatedObject, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (InvokeCommandAction action in Actions)
            {
                action.Invoke();
            }
        }

        protected override Freezable CreateInstanceCore() => new EventTrigger();
    }

    public class InvokeCommandAction : Freezable
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(InvokeCommandAction));

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(InvokeCommandAction));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        internal void Invoke()
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
        }

        protected override Freezable CreateInstanceCore() => new InvokeCommandAction();
    }
}
