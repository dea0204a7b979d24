/*
 * Two quality levels; with default numbering, Mobile is 0 and Standard is 1.
 */
namespace AmplifyColor
{
    public enum Quality
    {
        Mobile,
        Standard
    }
}
