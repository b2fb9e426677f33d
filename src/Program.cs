/*
 * Sends one uppercased ASCII command as a UDP datagram to host:port and prints the single reply
 * datagram as the status. One UdpClient does both the send and the receive, and its five-second
 * timeouts turn a silent device into "Timed Out".
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using System.Text.RegularExpressions;

namespace ConsoleApplication1
{
    class Program
    {
        static void Main(string[] args)
        {
            string ip;
            string port;
            string messageSend;
            string[] ipParse;


            // Receive returns a new array, so replies longer than 32 bytes are not cut off.
            Byte[] recieveBytes = new Byte[32];

            if (args.Length != 2 || !args[0].Contains(":"))
            {
                Console.WriteLine("Error,please enter 2 arguments - /remoteIP:port COMMAND/");
            }

            else
            {
                ipParse = Regex.Split(args[0], ":");
                ip = ipParse[0];
                port = ipParse[1];
                messageSend = args[1];

                string status;


                // The local socket binds to the same port it sends to, so the device must reply to
                // that port.
                UdpClient client = new UdpClient(int.Parse(port));
                IPEndPoint receiveIpGroup, sendIpGroup;
                IPAddress host = IPAddress.Parse(ip);

                // Receive overwrites this endpoint with the sender's address, so a reply from any
                // host is accepted.
                receiveIpGroup = new IPEndPoint(IPAddress.Any, 0);
                sendIpGroup = new IPEndPoint(host, int.Parse(port));

                client.Client.ReceiveTimeout = 5000;
                client.Client.SendTimeout = 5000;

                try
                {
                    byte[] send_buffer = Encoding.ASCII.GetBytes(messageSend.ToUpper());
                    client.Send(send_buffer, send_buffer.Length, sendIpGroup);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e is SocketException { SocketErrorCode: SocketError.TimedOut } ? "Timed Out" : e.Message);
                    return;
                }


                try
                {
                    // blocking - waiting to recieve ack
                    recieveBytes = client.Receive(ref receiveIpGroup);
                    ip = receiveIpGroup.Address.ToString();

                    status = System.Text.Encoding.ASCII.GetString(recieveBytes);

                    Console.WriteLine("\r\nStatus: {0}", status);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e is SocketException { SocketErrorCode: SocketError.TimedOut } ? "Timed Out" : e.Message);
                }
            }


        }
    }
}
