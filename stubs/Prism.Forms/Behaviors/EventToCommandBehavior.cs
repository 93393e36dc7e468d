// Stands in for Prism (Prism.Forms): Prism.Behaviors.BehaviorBase<T> and EventToCommandBehavior,
// written from the app's XAML (Menu.xaml, LoginSenhaPage.xaml, the pickers) and MeusDadosPage.xaml.cs.
// The behaviour subscribes to the named event by reflection and runs the command when it fires.
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;
            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnAssociatedBindingContextChanged;
        }

        protected override void OnDetachingFrom(T bindable)
        {
            bindable.BindingContextChanged -= OnAssociatedBindingContextChanged;
            AssociatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        void OnAssociatedBindingContextChanged(object sender, EventArgs e) => BindingContext = AssociatedObject?.BindingContext;
    }

    public class EventToCommandBehavior : BehaviorBase<BindableObject>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null,
                propertyChanged: (b, o, n) => ((EventToCommandBehavior)b).OnEventNameChanged());

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterParameterProperty =
            BindableProperty.Create(nameof(EventArgsConverterParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        EventInfo _eventInfo;
        Delegate _handler;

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

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        public object EventArgsConverterParameter
        {
            get => GetValue(EventArgsConverterParameterProperty);
            set => SetValue(EventArgsConverterParameterProperty, value);
        }

        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        protected override void OnAttachedTo(BindableObject bindable)
        {
            base.OnAttachedTo(bindable);
            AddEventHandler();
        }

        protected override void OnDetachingFrom(BindableObject bindable)
        {
            RemoveEventHandler();
            base.OnDetachingFrom(bindable);
        }

        void OnEventNameChanged()
        {
            if (AssociatedObject == null)
                return;
            RemoveEventHandler();
            AddEventHandler();
        }

        void AddEventHandler()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
                return;
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(EventName)
                         ?? throw new ArgumentException($"{nameof(EventToCommandBehavior)}: no event '{EventName}' on {AssociatedObject.GetType().Name}.");
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEventRaised));
            _handler = method.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        void RemoveEventHandler()
        {
            if (_eventInfo != null && _handler != null && AssociatedObject != null)
                _eventInfo.RemoveEventHandler(AssociatedObject, _handler);
            _eventInfo = null;
            _handler = null;
        }

        void OnEventRaised(object sender, EventArgs eventArgs)
        {
            var command = Command;
            if (command == null)
                return;

            object parameter = CommandParameter;
            if (parameter == null)
            {
                // The converter is tried before EventArgsParameterPath here. Prism walks the path
                // first and falls back to the converter only when the path leaves the parameter
                // null.
                if (EventArgsConverter != null)
                    parameter = EventArgsConverter.Convert(eventArgs, typeof(object), EventArgsConverterParameter, CultureInfo.CurrentUICulture);
                else if (!string.IsNullOrEmpty(EventArgsParameterPath))
                    parameter = ReadPath(eventArgs, EventArgsParameterPath);
                else
                    parameter = eventArgs;
            }

            if (command.CanExecute(parameter))
                command.Execute(parameter);
        }

        static object ReadPath(object source, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (source == null)
                    return null;
                // A property missing from the path gives null here, while Prism throws a
                // MissingMemberException.
                source = source.GetType().GetRuntimeProperty(name)?.GetValue(source);
            }
            return source;
        }
    }
}
