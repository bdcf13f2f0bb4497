/// <summary>
/// Holds a system ID, a tab ID and a user object for building decimal UI IDs, with Head fixed at
/// 401. The getters return 0 for a stored sysId of 1000 or more or a tabId of 100 or more, which
/// keeps ToFullId within 40100000 to 40199999. Equals and GetHashCode use only the stored sysId,
/// while == and != compare both the stored sysId and the stored tabId.
/// </summary>
public struct UIData {

    public uint Head {
        get { return 401; }
    }

    uint sysId;
    public uint SysId {
        get {
            if (sysId < 1000) {
                return sysId;
            }
            else {
                return 0;
            }
        }
        set {
            sysId = value;
        }
    }

    uint tabId;
    public uint TabId {
        get {
            if (tabId < 100) {
                return tabId;
            }
            else {
                return 0;
            }
        }
        set {
            tabId = value;
        }
    }

    public override bool Equals(object obj) {
        if (obj == null || GetType() != obj.GetType()) {
            return false;
        }
        return sysId == ((UIData)obj).sysId;
    }

    public override int GetHashCode() {
        return (int)sysId;
    }

    private object  _userdata;
    public object Userdata
    {
        get { return _userdata; }
        set { _userdata = value; }
    }


    public static bool operator==(UIData x, UIData y) {
        return x.sysId == y.sysId && x.tabId == y.tabId;
    }
    public static bool operator!=(UIData x, UIData y) {
        return x == y ? false : true;
    }
}
