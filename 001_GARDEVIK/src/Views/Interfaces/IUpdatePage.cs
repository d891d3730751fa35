/*
 * Exposes a settable access code string for the update page.
 */
namespace GARDEVIK.Views.Interfaces
{
    public interface IUpdatePage
    {
        string AccessCode { get; set; }

    }
}
