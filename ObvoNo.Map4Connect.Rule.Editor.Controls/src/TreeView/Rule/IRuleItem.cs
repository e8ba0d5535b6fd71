/*
 * Tree items in the rule editor raise change notifications through a public OnPropertyChanged
 * method.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Z.ExtensionMethods;
using ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule.Enums;
using System.Windows;

namespace ObvoNo.Map4Connect.Rule.Editor.Controls.TreeView.Rule {
	public interface IRuleItem : INotifyPropertyChanged{
		event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Because this is public, code outside the item can raise PropertyChanged for any property
		/// name.
		/// </summary>
		void OnPropertyChanged(string propertyName);
	}
}
