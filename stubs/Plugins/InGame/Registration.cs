// Stands in for the Android player loading the Java classes: registers the Java stand-ins of
// stubs/Plugins/Android.cs when the game's assembly is first used, before any game code runs.
using System.Runtime.CompilerServices;

static class JavaClassesRegistration
{
#pragma warning disable CA2255
    [ModuleInitializer]
#pragma warning restore CA2255
    internal static void Register()
    {
        AndroidSide.Registration.Register();
    }
}
