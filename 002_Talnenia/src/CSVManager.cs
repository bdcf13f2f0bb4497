/*
 * Holds the language, attr, item and equip CSV tables. It is a singleton created lazily, and
 * LoadALLCSV must run before the table fields hold data. Each loader reads a TextAsset from
 * Resources and passes its text to a data_base subclass, which splits the text into headers and
 * cells.
 */
using UnityEngine;

public class CSVManager
{
    private attr_data m_attr_data;
    private language_data m_language_data;
    private item_data m_item_data;
    private equip_data m_equip_data;

    private static CSVManager mInstance = null;
    /// <summary>
    /// The instance is created on first access. The public constructor still lets other code make
    /// separate instances that don't share these tables.
    /// </summary>
    public static CSVManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new CSVManager();
            }
            return mInstance;
        }
    }

    public CSVManager()
    {
        
    }
   
    /// <summary>
    /// Loads in the order language, attr, item, equip, and each call replaces the previous table
    /// object. If an earlier load throws, the later ones never run.
    /// </summary>
    public void LoadALLCSV()
    {
        Load_language_data();
        Load_attr_data();
        Load_item_data();
        Load_equip_data();
    }
    private void Load_language_data()
    {
        // Resources.Load returns null when no asset exists at the path. ta.text then throws a
        // NullReferenceException, which aborts LoadALLCSV.
        TextAsset ta = (TextAsset)Resources.Load("Data/Csv/language", typeof(TextAsset));
        m_language_data = new language_data(ta.text);
        m_language_data.FormatData();
    }
    private void Load_attr_data()
    {
        TextAsset ta = (TextAsset)Resources.Load("Data/Csv/attr", typeof(TextAsset));
        m_attr_data = new attr_data(ta.text);
        m_attr_data.FormatData();

    }
    private void Load_item_data()
    {
        TextAsset ta = (TextAsset)Resources.Load("Data/Csv/item", typeof(TextAsset));
        m_item_data = new item_data(ta.text);
        m_item_data.FormatData();
    }
    private void Load_equip_data()
    {
        TextAsset ta = (TextAsset)Resources.Load("Data/Csv/equip", typeof(TextAsset));
        m_equip_data = new equip_data(ta.text);
        m_equip_data.FormatData();
    }

    public attr_table getData(string head, string value)
    {
        attr_table table = null;
        return table;
    }
    public attr_table getData(string id)
    {
        return new attr_table { id = id };
    }

    public item_table GetItemData(int id)
    {

        return new item_table{ id = id.ToString()};
    }

    public equip_table GetEquipData(int id)
    {
        equip_table table = new equip_table ();
        table.id = id.ToString();
        if (table != null)
        {
            return table;
        }

        return null;
    }
    
}
