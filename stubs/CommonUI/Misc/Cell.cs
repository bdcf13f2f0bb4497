// Stand-in for CommonUI's sprite atlases (CommonUI.Cell, CommonUI.Cell.Game): an atlas hands out sprites by name; no frames are read.
using System;
using System.Collections.Generic;
using CommonUI.Loader;

namespace CommonUI.Cell
{
    /// <summary>A sprite atlas: named sprites, made on demand.</summary>
    public partial class CPJResource : IDisposable
    {
        private readonly AbstractLoader mLoader;
        private readonly string mPath;
        private readonly CPJLoader mTable = new CPJLoader();

        public CPJResource(AbstractLoader loader, string path)
        {
            mLoader = loader;
            mPath = path;
        }

        /// <summary>The atlas table (sprite name -> sprite).</summary>
        public CPJLoader Loader
        {
            get { return mTable; }
        }

        public CommonUI.Cell.Game.CSpriteMeta GetSpriteMeta(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            CommonUI.Cell.Game.CSpriteMeta meta;
            if (!mTable.SprTable.TryGetValue(name, out meta))
            {
                meta = new CommonUI.Cell.Game.CSpriteMeta(name);
                mTable.SprTable[name] = meta;
            }
            return meta;
        }

        public void Dispose()
        {
            mTable.SprTable.Clear();
        }
    }

    public partial class CPJLoader
    {
        public readonly Dictionary<string, CommonUI.Cell.Game.CSpriteMeta> SprTable = new Dictionary<string, CommonUI.Cell.Game.CSpriteMeta>();
    }
}

namespace CommonUI.Cell.Game
{
    /// <summary>A named sprite with one animation.</summary>
    public partial class CSpriteMeta
    {
        public CSpriteMeta(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public int getAnimateCount()
        {
            return 1;
        }
    }
}
