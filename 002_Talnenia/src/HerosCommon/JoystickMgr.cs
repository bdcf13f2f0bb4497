using System;

namespace HerosCommon
{
    /// <summary>
    /// Connects a game controller to the battle. Init looks for controllers and tells the device
    /// what it found (the names from the JOYSTICKS environment variable, comma-separated; none on
    /// a machine without that setting); Connect hands the named controller's input to a joystick
    /// target and reports the connection.
    /// </summary>
    public class JoystickMgr
    {
        private IDevice m_Device;
        private string m_Controller;
        private IJoystick m_Target;

        /// <summary>
        /// The controller connected, or null.
        /// </summary>
        public string Controller
        {
            get { return m_Controller; }
        }

        /// <summary>
        /// Where the connected controller's input goes, or null.
        /// </summary>
        public IJoystick Target
        {
            get { return m_Target; }
        }

        public void Init(IDevice device)
        {
            m_Device = device;
            string setting = Environment.GetEnvironmentVariable("JOYSTICKS");
            string[] names = string.IsNullOrEmpty(setting) ? new string[0] : setting.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length > 0)
            {
                m_Device.OnDevicesFound(names);
            }
            else
            {
                m_Device.OnDevicesMissing();
            }
        }

        public void Connect(string controller, IJoystick target)
        {
            m_Controller = controller;
            m_Target = target;
            if (m_Device != null)
            {
                m_Device.OnConnect(controller);
            }
        }

        public void Disconnect()
        {
            m_Controller = null;
            m_Target = null;
            if (m_Device != null)
            {
                m_Device.OnDisconnect();
            }
        }
    }
}
