using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NotepadApp.Utility
{
    public static class EmailUtil
    {
        /// <summary>
        /// Opens the device's e-mail composer with the message filled in.
        /// </summary>
        public static async Task SendAsync(string subject, string body, List<string> recipients, List<string> ccRecipients)
        {
            await Email.ComposeAsync(new EmailMessage
            {
                Subject = subject,
                Body = body,
                To = recipients,
                Cc = ccRecipients
            });
        }
    }
}
