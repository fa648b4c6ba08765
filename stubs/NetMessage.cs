// Stand-in for the game's network layer, which is not part of these sources and is not rebuilt:
// there is no server or client to send to, so SendData only keeps the number of each message
// that it is asked to send.
using System.Collections.Generic;

namespace Terraria
{
    public class NetMessage
    {
        public static List<int> sent = new List<int>();

        public static void SendData(int msgType, int remoteClient = -1, int ignoreClient = -1, string text = "", int number = 0, float number2 = 0f, float number3 = 0f, float number4 = 0f, int number5 = 0)
        {
            sent.Add(msgType);
        }
    }
}
