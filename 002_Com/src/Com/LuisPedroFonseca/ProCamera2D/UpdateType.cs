/*
 * Names three update modes, and code that holds this value picks one.
 */
namespace Com.LuisPedroFonseca.ProCamera2D
{
    public enum UpdateType
    {
        LateUpdate,
        FixedUpdate,
        ManualUpdate
    }
}
