/*
 * Generic ICommand that passes Execute and CanExecute on to delegates, casting the command
 * parameter to T.
 */
using System;
using System.Windows.Input;

namespace Symenex.EditingMistakes.Framework {
	public class DelegateCommand<T>: ICommand {
		readonly Action<T> _execute = null;
		readonly Predicate<T> _canExecute = null;

		public DelegateCommand(Action<T> execute): this(execute, null) {}

		public DelegateCommand(Action<T> execute, Predicate<T> canExecute): this(execute, canExecute, "") {}

		public DelegateCommand(Action<T> execute, Predicate<T> canExecute, string label) {
			_execute = execute;
			_canExecute = canExecute;
			Label = label;
		}

		public string Label { get; set; }

		public void Execute(object parameter) { _execute((T) parameter); }

		/// <summary>
		/// With no predicate the command is always enabled.
		/// </summary>
		public bool CanExecute(object parameter) { return _canExecute == null ? true : _canExecute((T) parameter); }

		public event EventHandler CanExecuteChanged {
			// Handlers are attached to CommandManager.RequerySuggested only when a predicate
			// exists; without one CanExecute never changes, so they are dropped.
			add { if(_canExecute != null) CommandManager.RequerySuggested += value; }
			remove { if(_canExecute != null) CommandManager.RequerySuggested -= value; }
		}
	}
}
