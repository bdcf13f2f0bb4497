// Stand-in for CommonUI's Unity platform pieces (CommonUI_Unity3D): the platform interface a driver implements and an Image over a Unity texture.
using System;
using CommonUI.Display;
using CommonUI.Gemo;
using CommonUI.UI;
using UnityEngine;

namespace CommonUI_Unity3D.Platform
{
    /// <summary>What a platform gives the UI: text textures, pixel copies, the keyboard, file decompression.</summary>
    public partial interface IUnityPlatform
    {
        void Assert(string msg);

        void CopyPixels(Texture2D src, int sx, int sy, int sw, int sh, Texture2D dst, int dx, int dy);

        void OpenIME(UITextInput input);

        void CloseIME();

        Texture2D SysFontTexture(string text, bool readable, CommonUI.Display.FontStyle style, int fontSize, uint fontColor, int borderTime, uint borderColor, Size2D expectSize, out int boundW, out int boundH);

        bool TestTextLineBreak(string text, float size, CommonUI.Display.FontStyle style, float testWidth, out float realWidth, out float realHeight);

        bool TestTextLineBreak(string text, float size, CommonUI.Display.FontStyle style, int borderTime, float testWidth, out float realWidth, out float realHeight);

        bool DecompressFile(string src, string dst);
    }
}

namespace CommonUI_Unity3D.Impl
{
    /// <summary>An Image over a Unity texture (size taken from the texture or given).</summary>
    public partial class UnityImage : CommonUI.Display.Image
    {
        private Texture mTexture;

        public UnityImage(Texture texture, string name)
            : base(name, texture == null ? 0 : texture.width, texture == null ? 0 : texture.height)
        {
            mTexture = texture;
        }

        public UnityImage(Texture texture, int width, int height, string name)
            : base(name, width, height)
        {
            mTexture = texture;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (IsDisposed)
            {
                mTexture = null;
            }
        }
    }
}
