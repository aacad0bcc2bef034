/*
 * Base for bindable classes; OnPropertyChanged raises PropertyChanged for a property name.
 */
using System.ComponentModel;

namespace Symenex.EditingMistakes.Framework
{
	public abstract class INotifyBase: INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		protected internal void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps the null check and the call on the same delegate.
			var handler = PropertyChanged;
			if (handler != null) 
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
