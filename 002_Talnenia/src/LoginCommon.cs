/*
 * Finds a GameObject by name and returns its component of type T, or null when no active object
 * has that name.
 */
using UnityEngine;


public class LoginCommon
{
    public static T GetAnim<T>(string goName) where T : Component
    {
        T res;
        var go = GameObject.Find( goName );
        if ( null == go )
        {
            string error = string.Format( "{0} is not exist!!!", goName );
            return (T)null;
        }
        res = go.GetComponent<T>();
        go = null;
        return res;
    }
}
