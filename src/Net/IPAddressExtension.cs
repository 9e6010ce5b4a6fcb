using System.Net.Sockets;

namespace System.Net {
    /// <summary>
    ///     Provides extension methods for <see cref="IPAddress" />.
    /// </summary>
    public static class IPAddressExtension {
        /// <summary>
        ///     Determines whether the provided IPv4 address is a multicast address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a multicast address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is a multicast address; otherwise, false.
        /// </returns>
        public static bool IsIPv4Multicast(this IPAddress address) {
            // IPv6 and other families always return false. This check also limits the indexing
            // below to the four bytes of an IPv4 address. A null address throws
            // NullReferenceException.
            if(address.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            }
            var buffer = address.GetAddressBytes();
            if(buffer[0] >= 224 && buffer[0] <= 239) {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Determines whether the provided IPv4 address is a local area network address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a local area network address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is a local area network address; otherwise, false.
        /// </returns>
        public static bool IsIPv4LocalAreaNetwork(this IPAddress address) {
            if(address.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            }
            var buffer = address.GetAddressBytes();
            if(buffer[0] == 10) {
                return true;
            }
            else if(buffer[0] == 172) {
                return buffer[1] >= 16 && buffer[1] <= 31;
            }
            else if(buffer[0] == 192 && buffer[1] == 168) {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Determines whether the provided IPv4 address is a Windows-reserved address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a Windows-reserved address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is a Windows-reserved address; otherwise, false.
        /// </returns>
        public static bool IsIPv4WindowsReserved(this IPAddress address) {
            if(address.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            }
            var buffer = address.GetAddressBytes();
            if(buffer[0] == 169 && buffer[1] == 254) {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Determines whether the provided IPv4 address is a reserved address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a reserved address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is a reserved address; otherwise, false.
        /// </returns>
        public static bool IsIPv4Reserved(this IPAddress address) {
            if(address.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            }
            // First octet 240 or more, which includes 255.255.255.255.
            return address.GetAddressBytes()[0] >= 240;
        }
        /// <summary>
        ///     Determines whether the provided IPv4 address is the special address used
        ///     to deal with unknown address by multicast socket.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is an Any address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is an Any address; otherwise, false.
        /// </returns>
        public static bool IsIPv4Any(this IPAddress address) {
            if(address.AddressFamily != AddressFamily.InterNetwork) {
                return false;
            }
            // Any address whose first octet is 0 counts, not only 0.0.0.0.
            if(address.GetAddressBytes()[0] == 0) {
                return true;
            }
            return false;
        }
        /// <summary>
        ///     Determines whether the provided IP address is the special address used
        ///     to send messages to your computer.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a loopback address.
        /// </param>
        /// <returns>
        ///     true, if the provided IP address is a loopback address; otherwise, false.
        /// </returns>
        public static bool IsLoopback(this IPAddress address) {
            // Delegates to IPAddress.IsLoopback, so unlike the IPv4 checks this one also answers
            // for IPv6 addresses.
            return IPAddress.IsLoopback(address);
        }
        /// <summary>
        ///     Determines whether the provided IP address is an IPv4 address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is an IPv4 address.
        /// </param>
        /// <returns>
        ///     true, if the provided IP address is an IPv4 address; otherwise, false.
        /// </returns>
        public static bool IsIPv4(this IPAddress address) {
            return address.AddressFamily == AddressFamily.InterNetwork;
        }
        /// <summary>
        ///     Determines whether the provided IPv4 address is a wide area network address.
        /// </summary>
        /// <param name="address">
        ///     The address to determine whether it is a wide area network address.
        /// </param>
        /// <returns>
        ///     true, if the provided IPv4 address is a wide area network address; otherwise, false.
        /// </returns>
        public static bool IsIPv4WideAreaNetwork(this IPAddress address) {
            return address.IsIPv4() && !address.IsIPv4Any() && !address.IsIPv4Multicast() &&
                !address.IsIPv4LocalAreaNetwork() && !address.IsIPv4Reserved() &&
                !address.IsIPv4WindowsReserved() && !address.IsLoopback();
        }
    }
}
