/// <summary>
/// Gives one shared instance, created on the first read of Instance and returned on later reads;
/// LoadALLCSV and ClearAllCSV have empty bodies.
/// </summary>
public class LoadCSVManager
{
    static private LoadCSVManager mInstance = null;
    static public LoadCSVManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new LoadCSVManager();
            }
            return mInstance;
        }
    }

    public void LoadALLCSV()
    { 
    }

    public void ClearAllCSV()
    { 
    }
}
