using System.Threading.Tasks;
using GARDEVIK.Models.Interfaces.DependencyInterfaces;
using Xamarin.Forms;

namespace GARDEVIK.Models
{
    /// <summary>
    /// E-mails written in the platform's mail app.
    /// </summary>
    public class EmailHelpers
    {
        public static async Task Send(string subject, string body, string email, string name)
        {
            await DependencyService.Get<IEmailable>().SendEmail(subject, body, email, name);
        }
    }
}
