/*
 * Fails a binding value that is null, not a string, empty or only whitespace; any other string
 * passes.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Plugin.SailPlay.App.Wpf.ValidationRules
{
    public class NotNullStringValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
            string.IsNullOrWhiteSpace(value as string) ? new ValidationResult(false, "Поле не заполнено") : ValidationResult.ValidResult;
    }
}
