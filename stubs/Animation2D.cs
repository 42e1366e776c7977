// Stand-in for Unity 2D Animation (com.unity.2d.animation, UnityEngine.U2D.Animation): not Unity's.
namespace UnityEngine.U2D.Animation
{
    public class SpriteLibraryAsset : Object { }

    public class SpriteLibrary : Component
    {
        public SpriteLibraryAsset spriteLibraryAsset;
    }
}
