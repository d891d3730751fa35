using System.Threading.Tasks;
using Android.Content;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(GARDEVIK.Droid.Email))]

namespace GARDEVIK.Droid
{
    /// <summary>
    /// Android implementation of IEmailable: opens a mail app with the recipient, subject and text filled in.
    /// </summary>
    public class Email : IEmailable
    {
        public Task SendEmail(string subject, string body, string receipientEmail, string receipientName)
        {
            // SENDTO with a mailto: address offers only mail apps.
            Intent intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:" + receipientEmail));
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, body);
            intent.AddFlags(ActivityFlags.NewTask);
            Forms.Context.StartActivity(intent);
            return Task.CompletedTask;
        }
    }
}
