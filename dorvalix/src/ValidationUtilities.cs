/*
 * Lets code put a validation error on an element without a failing binding. The static constructor
 * looks up Validation's non-public static AddValidationError and RemoveValidationError by
 * reflection. AddValidationError wraps the given result in a ValidationError whose rule returns
 * that same result, attaches it to an empty Binding, and invokes the looked-up method on the
 * target.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace dorvalix
{
	public class EmptyValidationRule : ValidationRule
	{
		ValidationResult validationResult = null;
		public EmptyValidationRule() { }
		public EmptyValidationRule(ValidationResult validationResult) { this.validationResult = validationResult; }

		public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// Without a stored result every value counts as valid.
			return validationResult ?? ValidationResult.ValidResult;
		}
	}

	public class ValidationUtilities
	{
		static MethodInfo AddValidationErrorMethod;
		static MethodInfo RemoveValidationErrorMethod;
		
		static ValidationUtilities()
		{
			AddValidationErrorMethod = typeof(Validation).GetMethod("AddValidationError", BindingFlags.Static | BindingFlags.NonPublic);
			RemoveValidationErrorMethod = typeof(Validation).GetMethod("RemoveValidationError", BindingFlags.Static | BindingFlags.NonPublic);
		}

		public static void AddValidationError(DependencyObject targetObject, ValidationResult result)
		{
			ValidationError error = new ValidationError(new EmptyValidationRule(result),
														  new Binding(),
															result.ErrorContent,
															null);
			AddValidationErrorMethod.Invoke(null, new object[] { error, targetObject, true });
		}
	}
}
