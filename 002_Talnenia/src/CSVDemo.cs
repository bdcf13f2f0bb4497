/*
 * Reads one CSV file under several encodings, and a second file with the default, and logs each
 * decoded text at startup so the results can be compared side by side.
 */
using UnityEngine;
using System.IO;
using System.Text;

public class CSVDemo : MonoBehaviour {

    private string bomfile = "C://language_boom.csv";
    private string nobomfile = "C://language_no_boom.csv";

	// Use this for initialization
	void Start () {

        TestEncode();
	}

    private void TestEncode()
    {
        Debuger.EnableLog = true;
        string text = string.Empty;

        // With no encoding given, File.ReadAllText detects a byte order mark and otherwise assumes
        // UTF-8. Newlines become "|" so each file prints as one log line.
        text = File.ReadAllText(bomfile).Replace("\n", "|");
        Debuger.Log("ItemManagerTestEncode " + text);

        text = System.IO.File.ReadAllText(bomfile, Encoding.UTF8).Replace("\n", "|");
        Debuger.Log("ItemManagerTestEncode Bom UTF8" + text);

        text = System.IO.File.ReadAllText(bomfile, Encoding.Unicode).Replace("\n", "|");
        Debuger.Log("ItemManagerTestEncode Bom Unicode" + text);

        text = System.IO.File.ReadAllText(bomfile, Encoding.ASCII).Replace("\n", "|");
        Debuger.Log("ItemManagerTestEncode Bom ASCII" + text);

        // The second argument makes decoding throw on invalid bytes, so this read fails instead of
        // printing replacement characters.
        Encoding utf8bigbom = new UTF8Encoding(true, true);
        text = System.IO.File.ReadAllText(bomfile, utf8bigbom).Replace("\n", "|");
        Debuger.Log("ItemManagerTestEncode Bom utf8bigbom" + text);

        text = System.IO.File.ReadAllText(nobomfile);
        Debuger.Log("ItemManagerTestEncode unicodenobom UTF8" + text);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
