// Stand-in for the ALMS device, not its firmware: the device's end of the serial line for ALMS Data Manager.
// It reads one command a line on standard input and answers on standard output, each line ended with "\r\n"
// as the firmware's println does, serving the folder named on its command line as the SD card.
// socat links it to a pseudo-terminal that the program opens as its port (see the README).
using System;
using System.IO;
using System.Linq;

namespace ALMSDataManager.Stubs
{
    static class Program
    {
        // 1-4 firmware version, 5 serial number, 6 Bluetooth version, 7 Bluetooth bandwidth, 8 ADC bit,
        // 9 ADC ports, 10 storage capacity in GB, 12 product model; 0 and 11 are not shown.
        const string Info = "0,1,0,5,0,SN-STANDIN,5.0,115200,24,4,32,0,ALMS stand-in";

        static int Main(string[] args)
        {
            if (args.Length != 1 || !Directory.Exists(args[0]))
            {
                Console.Error.WriteLine("usage: AlmsDevice.exe FOLDER (the folder that stands for the SD card)");
                return 2;
            }
            string card = args[0];
            string line;
            while ((line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) { continue; }
                string name = Path.Combine(card, Path.GetFileName(line.Substring(1)));
                switch (line[0])
                {
                    case 'A':
                        Send("Ready");
                        break;
                    case '7':
                        Send("#");
                        foreach (string file in Directory.GetFiles(card, "*.TXT").OrderBy(f => f))
                        {
                            Send(Path.GetFileName(file));
                        }
                        Send("!");
                        break;
                    case '6':
                        Send(Info);
                        Send("!");
                        break;
                    case '8':
                        Send("$");
                        foreach (string text in File.Exists(name) ? File.ReadAllLines(name) : new string[0])
                        {
                            Send(text);
                        }
                        Send("!");
                        break;
                    case '9':
                        Send("@");
                        Send(Delete(name) ? "1" : "0");
                        Send("!");
                        break;
                }
            }
            return 0;
        }

        static bool Delete(string name)
        {
            if (!File.Exists(name)) { return false; }
            try
            {
                File.Delete(name);
                return true;
            }
            catch (IOException) { return false; }
            catch (UnauthorizedAccessException) { return false; }
        }

        static void Send(string text)
        {
            Console.Out.Write(text + "\r\n");
            Console.Out.Flush();
        }
    }
}
