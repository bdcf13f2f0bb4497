/*
 * Answers the IUnityPlatform calls with fixed results and does no real work. The explicit
 * interface members and the public Assert have empty bodies. Text measurement reports a 100 by 100
 * size, decompression reports false, and system-font rendering returns a blank one-pixel texture.
 */
namespace CommonUI_Unity3D.Impl
{
    using CommonUI.UI;
    using CommonUI_Unity3D.Platform;
    using CommonUI.Display;
    using CommonUI.Gemo;
    using UnityEngine;

    public class MyDriver : IUnityPlatform
    {
        public MyDriver()
        {
        }
        void IUnityPlatform.Assert(string msg)
        {

        }

        void IUnityPlatform.CopyPixels(Texture2D src, int sx, int sy, int sw, int sh, Texture2D dst, int dx, int dy)
        {

        }

        void IUnityPlatform.OpenIME(UITextInput input)
        {

        }

        void IUnityPlatform.CloseIME()
        {

        }

        public void Assert(string msg)
        {

        }

        /// <summary>
        /// Ignores the text, style, color and size arguments. The texture is 1x1 ARGB32 without a
        /// mip chain, in linear color space, and the reported bounds match that single pixel.
        /// </summary>
        public Texture2D SysFontTexture(string text, bool readable, CommonUI.Display.FontStyle style, int fontSize, uint fontColor, int borderTime, uint borderColor, Size2D expectSize, out int boundW, out int boundH)
        {
            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false, true);
            texture.filterMode = FilterMode.Point;
            texture.wrapMode = TextureWrapMode.Clamp;
            boundW = 1;
            boundH = 1;
            return texture;
        }

        /// <summary>
        /// Both overloads give the same answer for any input: no line break and a 100 by 100
        /// extent.
        /// </summary>
        public bool TestTextLineBreak(string text, float size, CommonUI.Display.FontStyle style, float testWidth, out float realWidth, out float realHeight)
        {
            realWidth = 100;
            realHeight = 100;
            return false;
        }

        public bool TestTextLineBreak(string text, float size, CommonUI.Display.FontStyle style, int borderTime, float testWidth, out float realWidth, out float realHeight)
        {
            realWidth = 100;
            realHeight = 100;
            return false;
        }

        /// <summary>
        /// Returns false for any paths, without touching either file.
        /// </summary>
        public bool DecompressFile(string src, string dst)
        {
            return false;
        }
    }
}
