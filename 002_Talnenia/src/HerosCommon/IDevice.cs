namespace HerosCommon
{
    /// <summary>
    /// Hears about game controllers: which were found, when none is there, connects and
    /// disconnects.
    /// </summary>
    public interface IDevice
    {
        void OnDevicesFound(string[] controllers);

        void OnDevicesMissing();

        void OnConnect(string controllernames);

        void OnDisconnect();
    }
}
