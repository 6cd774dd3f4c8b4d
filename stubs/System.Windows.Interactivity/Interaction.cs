// Stand-in for System.Windows.Interactivity: the attached Interaction.Triggers, an EventTrigger
// and the TriggerAction base that AppService.Core.ActionMessage derives from.
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Holds the triggers attached to an element in XAML.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            TriggerCollection triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>
    /// The triggers of one element; each added trigger is attached to it.
    /// </summary>
    public class TriggerCollection : Collection<EventTrigger>
    {
        private readonly DependencyObject _owner;

        internal TriggerCollection(DependencyObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, EventTrigger item)
        {
            base.InsertItem(index, item);
            item.Attach(_owner);
        }
    }

    /// <summary>
    /// Runs its actions when the named event of the element is raised.
    /// </summary>
    [ContentProperty("Actions")]
    public class EventTrigger : DependencyObject
    {
        public string EventName { get; set; }

        public Collection<TriggerAction> Actions { get; } = new Collection<TriggerAction>();

        internal void Attach(DependencyObject obj)
        {
            foreach (TriggerAction action in Actions)
            {
                action.AssociatedObject = obj;
            }
            EventInfo eventInfo = obj.GetType().GetEvent(EventName);
            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            eventInfo.AddEventHandler(obj, Delegate.CreateDelegate(eventInfo.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            foreach (TriggerAction action in Actions)
            {
                action.CallInvoke(e);
            }
        }
    }

    /// <summary>
    /// An action a trigger runs.
    /// </summary>
    public abstract class TriggerAction : DependencyObject
    {
        protected internal DependencyObject AssociatedObject { get; internal set; }

        protected abstract void Invoke(object parameter);

        internal void CallInvoke(object parameter)
        {
            Invoke(parameter);
        }
    }

    /// <summary>
    /// An action on an element of type T.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }
}
