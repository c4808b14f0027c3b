// Stand-in for the Unity engine: KeyCode, the keys the game reads (letters, arrows, + and -, Escape),
// with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Plus = 43,
        Minus = 45,
        A = 97, C = 99, D = 100, R = 114, S = 115, W = 119,
        KeypadMinus = 269,
        KeypadPlus = 270,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
    }
}
