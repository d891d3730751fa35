namespace GARDEVIK.Views.Interfaces
{
    /// <summary>
    /// Item control with a title, a description and an action; marker with no members.
    /// </summary>
    public interface ITitleDesciptionActionControl
    {
    }
}
