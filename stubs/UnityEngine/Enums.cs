// Stand-in for Unity's enums of keys and texture settings (UnityEngine); not the engine.
namespace UnityEngine
{
    /// <summary>
    /// Declares only a few members of each of Unity's key, texture and skinning enums.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
        Alpha9 = 57,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        Menu = 319
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1
    }

    public enum TextureWrapMode
    {
        Clamp = 1
    }

    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bone2 = 2
    }
}
