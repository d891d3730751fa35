/*
 * Declares an asynchronous way to send one email to a named recipient.
 */
using System.Threading.Tasks;

namespace GARDEVIK.Models.Interfaces.DependencyInterfaces
{
	public interface IEmailable
	{
		Task SendEmail(string subject, string body, string receipientEmail, string receipientName);
	}
}
