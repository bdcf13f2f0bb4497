/// <summary>
/// Parses a debug command line of the form "sysid args...". The first token picks a registered game
/// system by numeric id through GameSystem.GetGameSystem, and the remaining tokens go to that
/// system's Command. The result is a success message naming the system, a fixed help text for "?",
/// or an error message with the usage example appended.
/// </summary>
public class GameSystemCommand
{
    static string[] param;
    static string eg = "[eg: 400 param]";
    public static string Analyse(string source)
    {
        // Splitting on a single space with StringSplitOptions.None keeps empty tokens: "400  a"
        // gives ["400", "", "a"], so the system's first argument is empty.
        param = source.Split(new string[] { " " }, System.StringSplitOptions.None);
        return Analyse(param);
    }
    public static string Analyse(string[] sources)
    {
        string result = "Success";
        if (sources == null)
        {
            result = eg;
        }
        else if (sources[0] == "?")
        {
            return "   打开关闭UI图标:     999 [openfunid] [1/0]\r\n                                    返回登录界面:       407 logout\r\n                                ";
        }
        else
        {
            uint sysid = 0;
            GameSystemBase gsb = null;
            if (uint.TryParse(sources[0], out sysid))
            {
                gsb = GameSystem.GetGameSystem(sysid);
                if (gsb == null)
                {
                    result = "GetGameSystem Null " + sources[0];
                }
                else
                {
                    // Example: "400 open 3" selects id 400 and passes ["open", "3"]; "400" alone
                    // gives elen 0 and "No Content 400 Wrong".
                    int elen = sources.Length-1;
                    if (elen == 0)
                    {
                        result = "No Content " + sources[0] + " Wrong";
                    }
                    else
                    {
                        string[] pars = new string[elen];
                        for (int i = 1; i < sources.Length; i++)
                        {
                            pars[i - 1] = sources[i];
                        }
                        if (!gsb.Command(pars))
                        {
                            result = "Command " + sources[1] + " Wrong";
                        }
                        else
                        {
                            return OutSuccess(gsb);
                        }
                    }

                }
            }
            else
            {
                // An empty source splits to [""], which fails TryParse and ends up here.
                result = "Invalid Param " + sources[0];
            }
        }
        // Every error gets the usage example appended, e.g. "Invalid Param abc[eg: 400 param]".
        return OutError(result);
    }
    private static string OutError(string source)
    {
        return string.Format("{0}" + eg, source);
    }
    private static string OutSuccess(GameSystemBase sys)
    {
        return string.Format("Do " + sys.ToString() + " Command Success");
    }
    
}
