// Stand-in for the EmailValidation package (not served here), written from its one caller,
// MimeKit.IsValidEmailAddress: a syntax check of an address's local part, "@" and domain.
using System.Text.RegularExpressions;

namespace EmailValidation
{
    public static class EmailValidator
    {
        // Dot-atom local part of up to 64 characters; a domain of two or more labels, each of
        // 1 to 63 letters, digits or inner hyphens, the last not all digits.
        static readonly Regex Address = new Regex(
            @"^(?=[^@]{1,64}@)[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*" +
            @"@(?=.{1,255}$)([A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?\.)+(?![0-9]+$)[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?$");

        public static bool Validate(string email)
        {
            return email != null && Address.IsMatch(email);
        }
    }
}
