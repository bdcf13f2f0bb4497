// Stand-in for CommonUI's layouts (CommonUI.Layout): how a widget's background image is laid out; kept, not drawn.
using System;
using CommonUI.Display;
using CommonUI.Gemo;

namespace CommonUI.Layout
{
    public partial class UILayoutStyle
    {
        /// <summary>Layout kinds; every spelling the callers use is here.</summary>
        public enum Style
        {
            DEFAULT = 0, LayoutStyle_None, eManualLayout, Raw, Raw_ReplaceCenter, EditImage,
            STLY_CENTER, CENTER, MIDDLE_CENTER, AnchorMiddleCenter, Style_Align_Center, STATIC_PART_CENTER, UILAYOUT_IMAGEMIDDLE,
            STYLE_IMAGE_9PATCH, _9D, UILAYOUT_NINEBOX, UILAYOUT_BOX, STATIC_PART_STRETCH, SCALING_ENABLED_STRETCH, Stretch,
            Full_Screen, Style_Align_Fill, Style_Align_Small, LAYOUT_PERCENTAGE, Constraint,
            UI_IMAGE, StillImage, S_SINGLE_IMAGE, STYLE_IMAGE_RETEATE, OVERLAP, COLOR, ArtistryText, AttributeText,
            UI_SPRITE, S_SPRITE, Sprite, LayoutStyle_Sprite, EContent, k_Style_Content, k_Style_Root,
            LEFT = 0x100, TOP = 0x200, LEFT_TOP = 0x300, LeftTop = 0x300, BOTTOM_RIGHT = 0x400, MID_BOTTOM = 0x800,
        }
    }

    public partial class UILayout : IDisposable
    {
        protected Image mImage;

        public UILayout()
        {
        }

        public UILayout(UILayoutStyle.Style style)
        {
            Style = style;
        }

        public UILayoutStyle.Style Style { get; set; }

        /// <summary>Colour 0xRRGGBBAA of a colour layout.</summary>
        public uint Color { get; set; }

        public bool IsAutoPlay { get; set; }

        public int ClipSize { get; private set; }

        /// <summary>Sprite the layout shows (kept).</summary>
        public CommonUI.Cell.Game.CSpriteMeta Sprite { get; private set; }

        public void InitFromImage(UILayoutStyle.Style style, Image image, int clipSize = 0)
        {
            Style = style;
            mImage = image;
            ClipSize = clipSize;
        }

        public void InitFromSprite(UILayoutStyle.Style style, CommonUI.Cell.Game.CSpriteMeta sprite, int frame = 0)
        {
            Style = style;
            Sprite = sprite;
        }

        public void SetImage(Image image, UILayoutStyle.Style style, int clipSize = 0, Rectangle2D clip = null)
        {
            mImage = image;
            Style = style;
            ClipSize = clipSize;
        }

        /// <summary>Takes the style, image, colour and sprite of another layout.</summary>
        public void SetInfo(UILayout other)
        {
            if (other == null)
            {
                return;
            }
            Style = other.Style;
            mImage = other.mImage;
            Color = other.Color;
            Sprite = other.Sprite;
            ClipSize = other.ClipSize;
        }

        /// <summary>Name of the sprite animation playing (kept).</summary>
        public string Animation { get; private set; }

        public void PlayAnimate(string name)
        {
            Animation = name;
        }

        public void Render(Graphics g, float width, float height)
        {
        }

        public void Dispose()
        {
            mImage = null;
        }
    }
}
