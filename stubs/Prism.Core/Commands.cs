// Stand-in for Prism.Core (Prism.Commands), written for this project: only the command forms
// the client creates (an execute delegate, with or without a parameter).
using System;
using System.Windows.Input;

namespace Prism.Commands
{
	/// <summary>Command that runs a delegate; it can always execute.</summary>
	public class DelegateCommand : ICommand
	{
		readonly Action mExecute;

		public DelegateCommand(Action executeMethod)
		{
			mExecute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
		}

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute(object parameter) => true;

		public void Execute(object parameter) => mExecute();
	}

	/// <summary>Command that hands its parameter, cast to <typeparamref name="T"/>, to a delegate.</summary>
	public class DelegateCommand<T> : ICommand
	{
		readonly Action<T> mExecute;

		public DelegateCommand(Action<T> executeMethod)
		{
			mExecute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
		}

		public event EventHandler CanExecuteChanged { add { } remove { } }

		public bool CanExecute(object parameter) => true;

		// A null parameter becomes default(T), so value-type parameters do not throw on null.
		public void Execute(object parameter) => mExecute(parameter == null ? default : (T)parameter);
	}
}
