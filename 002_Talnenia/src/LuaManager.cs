/*
 * Loads a story's Lua script into a LuaState and its XML attributes into a string dictionary, then
 * serves their values to subclasses. loadLua and loadXML both read bytes through loadFileToByte
 * and decode them as UTF-8. loadLua runs the script, and loadXML fills xmlList for getAttributes.
 * GetInt, GetBool, GetString, GetNumber and GetFunction read globals from the Lua state and return
 * defaults once Dispose has released it.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
public class LuaManager : IStoryManager
{
    /// <summary>
    /// Joined directly to each file name in loadFileToByte, with no separator added in between.
    /// </summary>
    protected string mMpq_ScriptPath = string.Empty;
    protected Assets.Scripts.Game.Story.Base.EngineBase engine;
    protected IStoryManager ix;
    protected Dictionary<string, string> xmlList;
    /// <summary>
    /// Set only when the Lua file cannot be found, and GetLuaExist reports its inverse. A script
    /// that is found but fails to run leaves it false.
    /// </summary>
    protected bool mLuaEmpty;
    byte[] byteLua;
    System.Text.UTF8Encoding converter = new System.Text.UTF8Encoding();
    string luaScriptText = string.Empty;
    protected LuaState luaScript = new LuaState();

    public LuaManager()
    {
    }

    protected virtual void loadLua(string luaFile)
    {
        byte[] uc = loadFileToByte(luaFile);
        if (uc != null)
        {
            luaScriptText = converter.GetString(uc);
            try
            {
                // A script error is logged and shown in an alert but not rethrown, so the caller
                // continues with the state as the failed run left it.
                luaScript.DoString(luaScriptText);
            }
            catch (Exception ex)
            {
                Debuger.LogWarning(ex);
                MFUIAlertManager.Instance.ShowAlert("Lua load failure!", ex.Message + "\n located " + luaFile, TextConstant.GetValue(TextConstantName.BTN_COMFIRM), null);
            }
        }
        else
        {
            mLuaEmpty = true;
        }
    }

    protected byte[] loadFileToByte(string fileName)
    {
        Debuger.Log("LuaManager loadLua:" + fileName);
        string luaPath = mMpq_ScriptPath + fileName;
        var data = CommonLang.IO.Resource.LoadData(luaPath);
        if (data == null)
        {
            Debuger.LogWarning("can not find " + fileName);
            return null;
        }

        return data;
    }

    /// <summary>
    /// Reads the attributes of a story's XML file into xmlList, which getAttributes serves. The
    /// element named xmlNode is read, or the root element when xmlNode is empty; its attributes and
    /// the text of its child elements become entries. A missing or broken file leaves xmlList empty.
    /// </summary>
    protected void loadXML(string xmlFile, string xmlNode)
    {
        xmlList = new Dictionary<string, string>();
        byte[] data = loadFileToByte(xmlFile);
        if (data == null)
        {
            return;
        }
        try
        {
            // UTF8Encoding.GetString keeps a leading byte-order mark as the character U+FEFF, so
            // it is trimmed before parsing.
            System.Xml.XmlDocument doc = CommonLang.Xml.XmlUtil.FromString(converter.GetString(data).TrimStart('\uFEFF'));
            System.Xml.XmlElement node = doc.DocumentElement;
            if (!string.IsNullOrEmpty(xmlNode) && node.Name != xmlNode)
            {
                // GetElementsByTagName searches the whole document, so the first matching element
                // in document order is used, at any depth.
                node = doc.GetElementsByTagName(xmlNode).Item(0) as System.Xml.XmlElement;
            }
            if (node == null)
            {
                return;
            }
            foreach (System.Xml.XmlAttribute attr in node.Attributes)
            {
                xmlList[attr.Name] = attr.Value;
            }
            foreach (System.Xml.XmlNode child in node.ChildNodes)
            {
                if (child is System.Xml.XmlElement)
                {
                    // Child elements are read after attributes, so a child with the same name as
                    // an attribute overwrites it. For example, id="1" together with <id>2</id>
                    // stores "2".
                    xmlList[child.Name] = child.InnerText;
                }
            }
        }
        catch (Exception e)
        {
            Debuger.LogWarning("LuaManager loadXML " + xmlFile + ": " + e.Message);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void EnterStory()
    {        
        Assets.Scripts.Game.Story.StorySoundManager.GetInstance().AddEventListener();
    }

    public virtual void ExitStory()
    {
        Assets.Scripts.Game.Story.StorySoundManager.GetInstance().RemoveEventListener();
    }

    public virtual void startStory(Assets.Scripts.Game.Story.Base.TemplateBase template)
    {
        if (luaScript == null)
        {
            return;
        }
        LuaFunction function = luaScript.GetFunction("onRequestEvent");
    }

    protected int GetInt(string attr)
    {
        if (luaScript != null)
        {
            double value = 0;
            try
            {
                value = luaScript.GetNumber(attr);
            }catch(Exception e)
            {
                Debuger.Log(attr +" field not found !" + e.StackTrace);
            }
            // A missing field leaves value at 0. Convert.ToInt32 rounds to the nearest integer
            // with ties to even, so 2.5 gives 2 and 3.5 gives 4.
            return System.Convert.ToInt32(value);
        }
        return 0;
    }

    protected bool GetBool(string attr)
    {
        if (luaScript != null)
        {
            double value = 0;
            try
            {
                value = luaScript.GetNumber(attr);
            }
            catch (Exception e)
            {
                Debuger.Log(attr + " field not found !" + e.StackTrace);
            }
            // Any non-zero number is true, and a missing field gives false.
            return System.Convert.ToBoolean(value);
        }
        return false;
    }

    protected string GetString(string attr)
    {
        if (luaScript != null)
        {
            return luaScript.GetString(attr);
        }
        return string.Empty;
    }

    protected double GetNumber(string attr)
    {
        if (luaScript != null)
        {
            // Unlike GetInt and GetBool, this has no catch. The indexer result is unboxed straight
            // to double, so a missing or non-number field throws.
            return (double)luaScript[attr];
        }
        return 0;
    }

    protected object[] GetFunction(string func, params object[] args)
    {
        if (luaScript != null)
        {
            // Calls the named global Lua function with args and returns its results.
            return luaScript.GetFunction(func).Call(args);
        }
        return null;
    }

    public string getAttributes(string attr)
    {
        if ((xmlList != null) && xmlList.ContainsKey(attr))
        {
            return xmlList[attr];
        }
        return string.Empty;
    }

    public LuaState LuaScript
    {
        get
        {
            return luaScript;
        }
    }

    /// <summary>
    /// Reads the running flag of the StoryPlayer singleton directly rather than through the engine.
    /// </summary>
    public bool GetRunning() { return StoryPlayer.getInstance()._is_running; }

    public bool GetLuaExist()
    {
        return !mLuaEmpty;
    }

    public virtual void Dispose()
    {
        if (luaScript != null)
        {
            // Each resource is nulled after release, so a second Dispose skips it and the getters
            // above fall back to their defaults.
            luaScript.Dispose();
            luaScript = null;
        }
        if (this.engine != null)
        {
            this.engine.Dispose();
            this.engine = null;
        }
        if (this.xmlList != null)
        {
            this.xmlList.Clear();
            this.xmlList = null;
        }
        ix = null;
    }
}
