namespace AssetBundleEditor
{
    /// <summary>
    /// How a bundle file is packed and read: a Unity bundle, raw bytes, a local file, a role
    /// (character) bundle or a scene bundle. Null lets the loader pick.
    /// </summary>
    public enum ABDataType
    {
        Null = 0,
        AssetBundle,
        DATA_UNITYBUNDLE,
        Object,
        RAW,
        LocalFile,
        ROLE,
        eResScene,
    }
}
