/*
 * Finds local ports that no UDP listener, TCP listener or active TCP connection on this machine is
 * using. Each call takes a fresh snapshot from IPGlobalProperties.
 */
namespace zaltelin.Payments.eService.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.NetworkInformation;

    internal class PortUtil
    {
        private static IEnumerable<int> usedPorts()
        {
            var globalIpProperties = IPGlobalProperties.GetIPGlobalProperties();
            var udpPorts = globalIpProperties.GetActiveUdpListeners()
                .Select(x => x.Port);
            var tcpPorts = globalIpProperties.GetActiveTcpListeners().Select(x => x.Port);
            var tcpConnectionPorts = globalIpProperties.GetActiveTcpConnections()
                .Select(x => x.LocalEndPoint.Port);
            return udpPorts.Union(tcpPorts)
                   .Union(tcpConnectionPorts);
        }

        public static int GetFirstFreePort(int startPort, int portsToCheck)
        {
            var range = Enumerable.Range(startPort, portsToCheck);
            // Except removes the used ports, and FirstOrDefault yields 0 when every port is taken,
            // which the check below turns into an exception. With 6000 and 1000 the range is 6000
            // to 6999.
            int port = range.Except(usedPorts()).FirstOrDefault();
            if (port == default)
            {
                throw new Exception($"Nie udało się znaleźć wolnego portu w zakresie od {range.First()} do {range.Last()}");
            }
            else
            {
                return port;
            }
        }

        public static bool CheckPort(int port)
        {
            return !usedPorts().Contains(port);
        }
    }
}
