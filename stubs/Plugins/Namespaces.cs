// Stands in for two plugins that the game names only in a using line: the Persian text kit
// (namespace Persia) and ootii's message dispatcher (namespace com.ootii.Messages). A namespace
// reaches another assembly only through a type in it, hence one internal type each.
namespace Persia
{
    static class Namespace
    {
    }
}

namespace com.ootii.Messages
{
    static class Namespace
    {
    }
}
