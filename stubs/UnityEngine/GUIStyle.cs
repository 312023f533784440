// Stand-in for the game engine's GUIStyle (UnityEngine): only named as a field type.
namespace UnityEngine
{
    public class GUIStyle
    {
    }
}
