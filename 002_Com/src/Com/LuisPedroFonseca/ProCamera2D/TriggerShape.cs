/*
 * Declares the two shapes a trigger can take: circle and rectangle.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum TriggerShape
    {
        CIRCLE,
        RECTANGLE
    }
}
