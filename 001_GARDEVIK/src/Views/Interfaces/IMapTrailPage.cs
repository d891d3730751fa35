/*
 * Exposes a settable trail identifier for a page showing a trail map.
 */
namespace GARDEVIK.Views.Interfaces
{
    public interface IMapTrailPage
    {
        int TrailId { get; set; }
    }
}
