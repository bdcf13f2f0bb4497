// Stand-in for CommonUI's resource loaders (CommonUI.Loader / CommonUI.Editor): image and atlas loaders that hand out blank Images of a name.
using System;
using System.Collections.Generic;
using CommonUI.Display;

namespace CommonUI.Loader
{
    public partial class AbstractLoader : IDisposable
    {
        protected string mName;
        protected Dictionary<string, Image> mImages = new Dictionary<string, Image>();
        protected bool mDisposed;

        public AbstractLoader(string name)
        {
            mName = name;
        }

        /// <summary>A blank image named after the path (the same object for the same path).</summary>
        public virtual Image GetImage(string path)
        {
            string key = path ?? string.Empty;
            Image img;
            if (!mImages.TryGetValue(key, out img))
            {
                img = new Image(key, 64, 64);
                mImages[key] = img;
            }
            return img;
        }

        private CommonUI.Cell.CPJResource mAtlas;

        /// <summary>The sprite atlas of this loader (sprites are made on demand by name).</summary>
        public virtual CommonUI.Cell.CPJResource GetAtlasResource(string path = null)
        {
            if (mAtlas == null)
            {
                mAtlas = new CommonUI.Cell.CPJResource(this, path ?? mName);
            }
            return mAtlas;
        }

        public virtual void Dispose()
        {
            mDisposed = true;
            mImages.Clear();
        }
    }

    public partial class AtlasLoader : AbstractLoader
    {
        public AtlasLoader(string name)
            : base(name)
        {
        }
    }
}

namespace CommonUI.Editor
{
    public partial class ImageLoader : CommonUI.Loader.AbstractLoader
    {
        public ImageLoader(string name)
            : base(name)
        {
        }
    }
}
