/*
 * A Binding that turns on data-error validation and defers source updates until focus is lost, so
 * XAML can use it in place of Binding to get both by default. It also registers an attached
 * CommitEdit property of type UpdateSourceTrigger with static accessors. Its change callback is
 * empty, so setting the property only stores the value.
 */
using System.Windows;
using System.Windows.Data;

namespace dorvalix
{
	public class ValidationBinding : Binding
	{
		#region A method to get and set the property

		public static UpdateSourceTrigger GetCommitEdit(UIElement target) { return (UpdateSourceTrigger)target.GetValue(CommitEditProperty); }
		public static void SetCommitEdit(UIElement target, UpdateSourceTrigger value) { target.SetValue(CommitEditProperty, value); }

		#endregion

		#region A dependency property signature

		public static readonly DependencyProperty CommitEditProperty = DependencyProperty.RegisterAttached(
			name: "CommitEdit",
			propertyType: typeof(UpdateSourceTrigger),
			ownerType: typeof(ValidationBinding),
			defaultMetadata: new PropertyMetadata(CommitEditChanged));

		#endregion

		#region Implementation of the changed callback of the dependency property

		static void CommitEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{}
		
		#endregion

		public ValidationBinding() { Init(); }
		public ValidationBinding(string path) : base(path) { Init(); }
		void Init()
		{
			ValidatesOnDataErrors = true;
			// XAML sets properties after construction, so an explicit UpdateSourceTrigger or
			// ValidatesOnDataErrors still overrides these defaults.
			UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus;
		}
	}

}
