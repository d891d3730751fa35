/*
 * Exposes a settable note identifier for a page showing a single note.
 */
namespace GARDEVIK.Views.Interfaces
{
    public interface INotePage
    {
        int NoteId { get; set; }
    }
}
