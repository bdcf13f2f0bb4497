/*
 * Maps numeric message ids to Protocol subclasses and classifies ids from a CSV table.
 * createProtocol rejects id 0 and ids of 0x9900 or more. A cached id is answered by creating a
 * fresh instance of its stored type. Otherwise it scans the assembly that declares Protocol and
 * caches the first direct subclass whose MessageId matches. loadProtocol must have run before the
 * first uncached lookup, because the scan uses the assembly it stores. LoadCsv parses
 * Data/protocol into NetCsvMap, then CsvDeal sorts each row into the ordered request→response map
 * or into the separate request and response lists.
 */
using System.Collections;
using System.Reflection;
using System;
using System.Collections.Generic;
using Talnenia.Net;

public class ProtocolFactory
{
    /// <summary>
    /// Holds the assembly that declares Protocol; loadProtocol sets it and UnloadProtocal clears
    /// it.
    /// </summary>
    private static Assembly mscorlib = null;
    /// <summary>
    /// Lazy cache from message id to Protocol subclass, filled by createProtocol.
    /// </summary>
    private static Hashtable mProtocolsTable = new Hashtable();
    private static Hashtable mProtocolsReqRes = new Hashtable();

    private static ResData data;
    private static Dictionary<int, NetCsv> NetCsvMap = new Dictionary<int, NetCsv>();

    /// <summary>
    /// Request id to response id, only for ordered rows that have both ids.
    /// </summary>
    public static Dictionary<int, int> dicReqRes = new Dictionary<int, int>();

    public static List<int> listRequest = new List<int>();

    public static List<int> listResponse = new List<int>();

    public static void loadProtocol()
    {
        if (mscorlib == null)
        {
            mscorlib = typeof(Protocol).Assembly;
        }
    }

    public static void UnloadProtocal()
    {
        foreach (Type type in mProtocolsTable.Values)
        {
            Type t = type;
            t = null;
        }

        mProtocolsTable.Clear();
        mscorlib = null;
    }

    public static Protocol createProtocol(uint type)
    {
        if (type == 0)
        {
            DEBUG.LogError("Msg: " + NetConstant.MsgIdToString((ushort)type) + " is 0x0000 ! Please check it !");
            return null;
        }

        if (type >= 0x9900)
        {
            DEBUG.LogError("Msg: " + NetConstant.MsgIdToString((ushort)type) + " is depreciated ! Please check it !");
            return null;
        }

        if (mProtocolsTable.ContainsKey(type))
        {
            System.Type t = (System.Type)mProtocolsTable[type];
            return (Protocol)Activator.CreateInstance(t);
        }
        // Only direct subclasses (BaseType == Protocol) are candidates. Each one is constructed
        // just to read its MessageId, so every such subclass needs a public parameterless
        // constructor.
        foreach (System.Type t in mscorlib.GetTypes())
        {
            if (t.BaseType == typeof(Protocol))
            {
                Protocol p = (Protocol)Activator.CreateInstance(t);
                if (p.MessageId() == type)
                {
                    mProtocolsTable[type] = t;
                    // The instance built for the comparison is returned as is. Later calls for the
                    // same id build new instances from the cached type.
                    return p;
                }
                p = null;
            }
        }
        //not found
        DEBUG.NETLogWarning("The Msg: " + NetConstant.DecToHex((ushort)type) + " is NOT handled!");
        return null;
    }

    public static void LoadCsv()
    {
        data = MFResources.LoadTextAsset("Data/protocol");
        // CRLF is normalised to LF before splitting; index 0 is skipped below as the header row.
        string[] values = data.textasset.text.Replace("\r\n","\n").Split(new char[] { '\n' });

        for (int i = 1; i < values.Length; i++)
        {
            if (string.IsNullOrEmpty(values[i]))
                continue;

            string[] value = values[i].Split(new char[] { ',' });
            // Rows that do not split into exactly six comma-separated fields are ignored, so no
            // field may contain a comma.
            if (value == null || value.Length != 6)
                continue;

            NetCsv data = new NetCsv();
            data.id = int.Parse(value[0]);
            Conver(value[1], ref data.request);
            Conver(value[2], ref data.response);
            // Any nonzero value in the fourth column marks the row as ordered.
            data.isorder = int.Parse(value[3]) == 0 ? false : true;
            data.name = value[4];
            data.openfun = value[5];

            // Dictionary.Add throws on a duplicate id, which aborts the rest of the load.
            NetCsvMap.Add(data.id, data);
        }

        Debuger.Log("ProtocolFactory.LoadCsv " + NetCsvMap.Count);

        CsvDeal();
    }

    private static void Conver(string shex, ref int i)
    {
        if (string.IsNullOrEmpty(shex))
        {
            i = -1;
            return;
        }
        // Drops a two-character prefix such as "0x" and then parses the rest as hex; for example
        // "0x1A2B" gives 6699. An empty cell gives -1, meaning no id.
        shex = shex.Substring(2);
        i = int.Parse(shex, System.Globalization.NumberStyles.HexNumber);
    }

    private static void CsvDeal()
    {
        int t = 0;
        foreach (NetCsv data in NetCsvMap.Values)
        {
            int request = data.request;
            int response = data.response;

            // Example: request 0x0101, response 0x0102 and isorder 1 give dicReqRes[257] = 258 and
            // t += 2. With isorder 0 the same row adds 257 to listRequest and 258 to listResponse
            // instead. Two ordered rows with the same request id make Add throw.
            if (request != -1 && response != -1 && data.isorder)
            {
                dicReqRes.Add(request, response);
                t+=2;
            }
            else
            {
                if (request != -1)
                {
                    listRequest.Add(request);
                    t++;
                }
                if (response != -1)
                {
                    listResponse.Add(response);
                    t++;
                }
            }
        }

        Debuger.Log("ProtocolFactory.CsvDeal " + t);
    }

    public static void UnloadCsv()
    {
        // Releases the text asset and drops the CSV map; dicReqRes, listRequest and listResponse
        // keep their entries.
        if (data != null)
        {
            data.Dispose();
            data = null;
        }

        if (NetCsvMap != null)
        {
            NetCsvMap.Clear();
            NetCsvMap = null;
        }
    }
}
