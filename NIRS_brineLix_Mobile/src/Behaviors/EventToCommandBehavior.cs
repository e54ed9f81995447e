using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Behaviors
{
    /// <summary>
    /// Runs a command when the named event of the element fires; the event args, turned by
    /// Converter when one is set, are the command's parameter.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty ConverterProperty = BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        private EventInfo _eventInfo;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: cannot find event '{EventName}'");
            MethodInfo onEvent = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            _handler = onEvent.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _eventInfo?.RemoveEventHandler(bindable, _handler);
            base.OnDetachingFrom(bindable);
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            object parameter = Converter != null ? Converter.Convert(eventArgs, typeof(object), null, null) : eventArgs;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
