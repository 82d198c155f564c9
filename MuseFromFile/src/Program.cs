using System;
using System.Collections.Generic;
using System.IO;
using MuseLibrary.Packets;

namespace MuseFromFile
{
    class Program
    {
        private static List<Packet> _packets;
        private static int[] _channelValues;

        static void Main(string[] args)
        {
         
            _channelValues = new int[4];

            string fileText;

            // The recording's path is the first argument; without one the old fixed path is read.
            string path = args.Length > 0 ? args[0] : "c:\\users\\user\\desktop\\museoutput.csv";

            using(StreamReader reader = new StreamReader(path))
            {
                fileText = reader.ReadToEnd();
            }

            // Blank lines are dropped here, but any non-numeric line makes int.Parse throw below.
            string[] lines = fileText.Split(new string[1] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            List<int> bytes = new List<int>();

            _packets = new List<Packet>();

            foreach (string line in lines)
            {
                bytes.Add(int.Parse(line));
            }


            // The index only moves forward inside the loop body, so each new packet starts at the
            // byte after the last one the previous packet consumed.
            for (int i = 0; bytes.Count > i; )
            {
                int headerByte = bytes[i];

                Packet packet = PacketFactory.MakePacket(headerByte);

                // A null packet means this byte does not start any known packet, so it is skipped
                // one byte at a time until a header is found.
                if (packet == null)
                {
                    i++;
                    continue;
                }

                // The header byte itself is passed in as the packet's first byte; a packet cut
                // short by the end of the file is dropped.
                while (!packet.IsInitialised && i < bytes.Count)
                    packet.ReadByte(bytes[i++]);

                if (!packet.IsInitialised)
                    break;

                _packets.Add(packet);

                if (packet.HasPostInitialisation)
                {
                    packet.PostInitialisation(_channelValues);
                }

                Console.WriteLine(packet);
            }
        }   
    }
}
