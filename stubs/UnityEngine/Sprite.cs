// Stand-in for the Unity engine: Sprite. There is no art here: a sprite is a blank placeholder with a name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
