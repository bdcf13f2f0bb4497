/*
 * A UIEditor subclass that caches atlas and image loaders by path, so the same resource name gives
 * the same loader until its map is cleaned. Names lose one leading slash and are then routed by
 * their first path segment: names under "dynamic" go to one map, all others to a second. This lets
 * callers dispose and clear the two groups separately through CleanResourceMap. The constructor
 * records the newest editor as the static HInstance and supplies HerosRichTextLayer for rich text.
 */
using System;
using System.Collections.Generic;


using CommonUI.Editor;
using CommonUI.Loader;
using CommonUI.UI;
using CommonUI.Display.Text;

public class HeroUIEditor : UIEditor
{
    /// <summary>
    /// Atlases and images share these maps and their keys, so whichever loader type was created
    /// first for a name is returned by both AddAtlas and AddImage.
    /// </summary>
    private Dictionary<string, AbstractLoader> mDynamicMap;
    private Dictionary<string, AbstractLoader> mStaticMap;

    public HeroUIEditor(string resRoot)
        : base(resRoot)
    {
        mDynamicMap = new Dictionary<string, AbstractLoader>();
        mStaticMap = new Dictionary<string, AbstractLoader>();
        // Each construction overwrites the static, so HInstance refers to the most recently built
        // editor.
        mHInstance = this;
    }

    private static HeroUIEditor mHInstance = null;

    public static HeroUIEditor HInstance
    {
        get { return mHInstance; }
    }

    public override RichTextLayer CreateRichTextLayer(float width = 100.0f, RichTextAnchor anchor = RichTextAnchor.alignCenterWithNextLine)
    {
        return new HerosRichTextLayer(width, anchor);
    }

    public override AbstractLoader AddAtlas(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            // Only one slash is removed: "/dynamic/icons/a" becomes "dynamic/icons/a" and goes to
            // the dynamic map, while "//x" becomes "/x", whose first segment is "" and so counts
            // as static.
            if (name.StartsWith("/"))
            {
                name = name.Substring(1);
            }

            string[] splits = name.Split('/');
            // The match is exact and case-sensitive, so "Dynamic/a" is cached as static; a bare
            // "dynamic" with no slash counts as dynamic.
            if (splits[0] == "dynamic")
            {
                return AddDynamicAtlas(name);
            }
            else
            {
                return AddStaticAtlas(name);
            }


        }
        else
        {
            // Null or empty names get a new uncached loader on every call, which CleanResourceMap
            // never reaches.
            return new AtlasLoader(null);
        }
    }
    
    private AbstractLoader AddDynamicAtlas(string name)
    {
        AbstractLoader result = null;
        if (mDynamicMap.ContainsKey(name) == false )
        {
            result = new AtlasLoader(name);
            mDynamicMap[name] = result;
        }
        else
        {
            result = mDynamicMap[name];
        }
        return result;
    }

    private AbstractLoader AddStaticAtlas(string name)
    {
        AbstractLoader result = null;
        if (mStaticMap.ContainsKey(name) == false)
        {
            result = new AtlasLoader(name);
            mStaticMap[name] = result;
        }
        else
        {
            result = mStaticMap[name];
        }
        return result;
    }
    
    public override AbstractLoader AddImage(string name)
    {
        if (!string.IsNullOrEmpty(name))
        {
            if (name.StartsWith("/"))
            {
                name = name.Substring(1);
            }

            string[] splits = name.Split('/');
            if (splits[0] == "dynamic")
            {
                return AddDynamicImage(name);
            }
            else
            {
                return AddStaticImage(name);
            }

        }
        else
        {
            return new ImageLoader(null);
        }
    }

    private AbstractLoader AddDynamicImage(string name)
    {
        AbstractLoader result = null;
        if (mDynamicMap.ContainsKey(name) == false)
        {
            result = new ImageLoader(name);
            mDynamicMap[name] = result;
        }
        else
        {
            result = mDynamicMap[name];
        }

        return result;
    }

    private AbstractLoader AddStaticImage(string name)
    {
        AbstractLoader result = null;
        if (mStaticMap.ContainsKey(name) == false)
        {
            result = new ImageLoader(name);
            mStaticMap[name] = result;
        }
        else
        {
            result = mStaticMap[name];
        }

        return result;
    }

    /// <summary>
    /// Cleaning disposes each cached loader and empties the map; the next Add call for the same
    /// name then creates a new loader.
    /// </summary>
    public void CleanResourceMap(bool cleanDynamic, bool cleanStatic)
    {
        if (cleanDynamic)
        {
            CleanDynamicMap();
        }
        if (cleanStatic)
        {
            CleanStaticMap();
        }
        
    }
    
    private void CleanDynamicMap()
    {
        foreach (KeyValuePair<string, AbstractLoader> keyPair in mDynamicMap)
        {
            keyPair.Value.Dispose();
        }
        mDynamicMap.Clear();
    }

    private void CleanStaticMap()
    {
        foreach (KeyValuePair<string, AbstractLoader> keyPair in mStaticMap)
        {
            keyPair.Value.Dispose();
        }
        mStaticMap.Clear();
    }

    /// <summary>
    /// Logs only the cached keys, one per line.
    /// </summary>
    public void DumpDynamicMapInfo()
    {
        foreach (KeyValuePair<string, AbstractLoader> keyPair in mDynamicMap)
        {
            Debuger.Log(keyPair.Key);
        }
    }

    
    public void DumpStaticMapInfo()
    {
        foreach (KeyValuePair<string, AbstractLoader> keyPair in mStaticMap)
        {
            Debuger.Log(keyPair.Key);
        }
    }


}
