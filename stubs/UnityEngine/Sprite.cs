// Stands in for Unity's Sprite: a blank placeholder image with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
