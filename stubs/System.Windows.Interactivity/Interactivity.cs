// Stand-in for System.Windows.Interactivity and the DataTrigger of Microsoft.Expression.Interactions
// (Blend SDK), written for this project: behaviors and triggers attached to elements through
// Interaction.Behaviors / Interaction.Triggers, a trigger on an element's event, an action that runs
// a command, and a trigger that fires when a bound value equals a given one.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Markup;
using System.Windows.Media.Animation;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactions", "Microsoft.Expression.Interactivity.Core")]

namespace System.Windows.Interactivity
{
	/// <summary>Logic attached to an element; a Freezable so bindings on it see the element's DataContext.</summary>
	public abstract class Behavior : Animatable
	{
		protected DependencyObject AssociatedObject { get; private set; }

		internal void Attach(DependencyObject associatedObject)
		{
			AssociatedObject = associatedObject;
			OnAttached();
		}

		internal void Detach()
		{
			OnDetaching();
			AssociatedObject = null;
		}

		protected virtual void OnAttached()
		{
		}

		protected virtual void OnDetaching()
		{
		}

		protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
	}

	public abstract class Behavior<T> : Behavior where T : DependencyObject
	{
		protected new T AssociatedObject => (T)base.AssociatedObject;
	}

	/// <summary>Attaches each item added to the owner element and detaches each item removed.</summary>
	public class AttachableCollection<T> : FreezableCollection<T> where T : Behavior
	{
		readonly DependencyObject mOwner;

		internal AttachableCollection(DependencyObject owner)
		{
			mOwner = owner;
			((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
		}

		void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.OldItems != null) foreach (T item in e.OldItems) item.Detach();
			if (e.NewItems != null) foreach (T item in e.NewItems) item.Attach(mOwner);
		}
	}

	public sealed class BehaviorCollection : AttachableCollection<Behavior>
	{
		internal BehaviorCollection(DependencyObject owner) : base(owner)
		{
		}
	}

	public sealed class TriggerCollection : AttachableCollection<TriggerBase>
	{
		internal TriggerCollection(DependencyObject owner) : base(owner)
		{
		}
	}

	public abstract class TriggerAction : Animatable
	{
		protected abstract void Invoke(object parameter);

		internal void CallInvoke(object parameter) => Invoke(parameter);

		protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
	}

	/// <summary>Runs its actions, in order, when the trigger fires.</summary>
	[ContentProperty("Actions")]
	public abstract class TriggerBase : Behavior
	{
		// Held in a dependency property, so bindings on the actions see the element's DataContext too.
		static readonly DependencyProperty ActionsProperty = DependencyProperty.Register("ShadowActions", typeof(FreezableCollection<TriggerAction>), typeof(TriggerBase));

		protected TriggerBase() => SetValue(ActionsProperty, new FreezableCollection<TriggerAction>());

		public FreezableCollection<TriggerAction> Actions => (FreezableCollection<TriggerAction>)GetValue(ActionsProperty);

		protected void InvokeActions(object parameter)
		{
			foreach (var action in Actions) action.CallInvoke(parameter);
		}
	}

	/// <summary>Fires its actions when the element raises the event named EventName.</summary>
	public class EventTrigger : TriggerBase
	{
		Delegate mHandler;

		public string EventName { get; set; }

		protected override void OnAttached()
		{
			var info = AssociatedObject.GetType().GetEvent(EventName);
			mHandler = Delegate.CreateDelegate(info.EventHandlerType, this, typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
			info.AddEventHandler(AssociatedObject, mHandler);
		}

		protected override void OnDetaching() => AssociatedObject.GetType().GetEvent(EventName).RemoveEventHandler(AssociatedObject, mHandler);

		void OnEvent(object sender, EventArgs e) => InvokeActions(e);
	}

	/// <summary>Runs Command with CommandParameter when it can run.</summary>
	public class InvokeCommandAction : TriggerAction
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAction));

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAction));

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

		protected override void Invoke(object parameter)
		{
			if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
		}
	}

	public static class Interaction
	{
		static readonly DependencyProperty BehaviorsProperty = DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

		static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction));

		/// <summary>The element's behaviors, made empty on first use.</summary>
		public static BehaviorCollection GetBehaviors(DependencyObject obj)
			=> Get(obj, BehaviorsProperty, () => new BehaviorCollection(obj));

		public static TriggerCollection GetTriggers(DependencyObject obj)
			=> Get(obj, TriggersProperty, () => new TriggerCollection(obj));

		static T Get<T>(DependencyObject obj, DependencyProperty property, Func<T> create) where T : class
		{
			if (obj == null) throw new ArgumentNullException(nameof(obj));
			var value = (T)obj.GetValue(property);
			if (value == null) obj.SetValue(property, value = create());
			return value;
		}
	}
}

namespace Microsoft.Expression.Interactivity.Core
{
	/// <summary>Fires its actions when Binding or Value changes and the two are equal.</summary>
	public class DataTrigger : System.Windows.Interactivity.TriggerBase
	{
		public static readonly DependencyProperty BindingProperty = DependencyProperty.Register(
			"Binding", typeof(object), typeof(DataTrigger), new PropertyMetadata(null, OnPropertyChanged));

		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
			"Value", typeof(object), typeof(DataTrigger), new PropertyMetadata(null, OnPropertyChanged));

		public object Binding
		{
			get => GetValue(BindingProperty);
			set => SetValue(BindingProperty, value);
		}

		public object Value
		{
			get => GetValue(ValueProperty);
			set => SetValue(ValueProperty, value);
		}

		static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((DataTrigger)d).EvaluateBindingChange(e);

		/// <summary>Compares the bound value with Value (a string Value is first converted to the bound value's type).</summary>
		protected virtual void EvaluateBindingChange(object args)
		{
			if (AssociatedObject == null) return;
			var left = Binding;
			var right = Value;
			if (left != null && !(left is string) && right is string text)
				right = TypeDescriptor.GetConverter(left.GetType()).ConvertFromInvariantString(text);
			if (Equals(left, right)) InvokeActions(args);
		}
	}
}
