using System;
using System.Globalization;
using System.Windows.Controls;

namespace Plugin.SailPlay.App.Wpf.ValidationRules
{
    public class ServerAddressValidationRule : ValidationRule
    {
        /// <summary>
        /// Only absolute http or https addresses pass; a bare host name, another scheme or a
        /// non-string value fails.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) =>
            Uri.TryCreate(value as string, UriKind.Absolute, out var uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                ? ValidationResult.ValidResult
                : new ValidationResult(false, "Неверный адрес сервера");
    }
}
