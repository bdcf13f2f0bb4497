/*
 * Returns the textual physical address of the first network interface, in enumeration order, whose
 * address text is non-empty.
 */
using System.Net.NetworkInformation;

public class NetworkUtility
{
    public static string GetMacAddress()
    {
        string physicalAddress = string.Empty;
        NetworkInterface[] nice = NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface adaper in nice)
        {
            PhysicalAddress address = adaper.GetPhysicalAddress();

            if (address.ToString() != string.Empty)
            {
                physicalAddress = address.ToString();
                return physicalAddress;
            }
        }

        // Returned when no interface reports an address, including when there are no interfaces.
        return "0";
    }
}
