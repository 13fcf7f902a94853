/*
 * Drives a serial-connected logging device from a Windows form and turns its raw text files into
 * CSV. Opening the port in bConnection_Click lists the device's files into clbFile. Download,
 * delete, info and reset handlers then send one-character commands and read reply lines until a
 * "!" terminator. Downloaded or locally chosen raw files pass through DataConvert, ConvertLine and
 * VolToFC, which expand each 16-field line into up to four CSV rows with local timestamps. The
 * static _serialPort and _fileNames are shared by all helpers and exist only after FormMain_Load
 * has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace ALMSDataManager
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Shared by every static helper; created in FormMain_Load, so it is null until the form
        /// has loaded.
        /// </summary>
        private static SerialPort _serialPort;
        /// <summary>
        /// Refilled by ListFiles on each call; holds only reply lines containing ".TXT".
        /// </summary>
        private static List<string> _fileNames;

        public FormMain()
        {
            InitializeComponent();
            
        }
        private void FormMain_Load(object sender, EventArgs e)
        {
            // Init serial port
            _serialPort = new SerialPort();
            _fileNames = new List<string>();
            // Binding the port name array means SelectedValue is the chosen name string, which
            // bConnection_Click reads on connect.
            cbCOM.DataSource = SerialPort.GetPortNames();
            pbConnection.Visible = false;
            lStatus.Text = "";

            // Default option for Time Zone

            TimeZoneInfo[] tzis = TimeZoneInfo.GetSystemTimeZones().ToArray();
            cbTimeZone.Items.AddRange(tzis);

            // System Time Zone
            TimeZone currentTimeZone = TimeZone.CurrentTimeZone;

            // Selects the zone whose StandardName equals the system zone's; if several match, the
            // last one wins, and if none match, nothing is selected and SelectedItem stays null.
            for (int i = 0; i < cbTimeZone.Items.Count; i++)
            {
                TimeZoneInfo tzi = (TimeZoneInfo)cbTimeZone.Items[i];
                if (tzi.StandardName == currentTimeZone.StandardName) { cbTimeZone.SelectedIndex = i; }

            }


        }


        /// <summary>
        /// The button text is the only connection state, so "Connect" and "Disconnect" must stay in
        /// step with the port being open.
        /// </summary>
        private void bConnection_Click(object sender, EventArgs e)
        {
            if (bConnection.Text == "Connect")
            {
                try
                {
                    // Throws if no port is selected, since SelectedValue is then null; the catch
                    // below turns that into the failure message.
                    _serialPort.PortName = cbCOM.SelectedValue.ToString();
                    _serialPort.BaudRate = 115200;
                    // With these timeouts, ReadLine throws TimeoutException after 15 s of silence,
                    // so a device that never sends its terminator ends the read loops below
                    // instead of hanging forever.
                    _serialPort.ReadTimeout = 15000; // Set the read timeout to 15 seconds
                    _serialPort.WriteTimeout = 15000; // Set the write timeout to 15 seconds
                    _serialPort.Open();

                    if (_serialPort.IsOpen)
                    {
                        pbConnection.Visible = true;
                        bConnection.Text = "Disconnect";
                        // The listing runs inside the try, so a timeout or I/O error during it
                        // also closes the port and reports a failed connection.
                        ListFiles(false);
                    }

                }
                catch (Exception)
                {
                    if (_serialPort.IsOpen)
                    {
                        _serialPort.Close();
                    }
                    pbConnection.Visible = false;
                    bConnection.Text = "Connect";
                    MessageBox.Show("Failed to connect!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            else
            {
                bConnection.Text = "Connect";
                pbConnection.Visible = false;
                clbFile.Items.Clear();
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }

            }

        }

        /// <summary>
        /// Sends a reset, then command "7", and collects file names from the reply. Callers that
        /// pass false also refill clbFile and warn when the list is empty.
        /// </summary>
        private void ListFiles(bool isForDownload)
        {
            _fileNames.Clear();
            
            // Reset first reads and discards lines until "Ready", so the listing starts after a
            // known reply point.
            Reset();

            _serialPort.WriteLine("7");
            string ret = "";
            bool read = false;

         

            // Lines before the "#" marker are skipped. The line after it is read at once and goes
            // through the same checks, so it can itself be "!" or a file name. Once read is set,
            // every following line until "!" is tested for ".TXT".
            while (true)
            {
                ret = _serialPort.ReadLine();
                if (string.Equals(ret.Trim(), "#"))
                {
                    ret = _serialPort.ReadLine();
                    read = true;
                }

                if (string.Equals(ret.Trim(), "!"))
                {
                    break;
                }

                if (read)
                {

                    // The match is case-sensitive, so a line holding ".txt" in lower case is not
                    // listed.
                    if (ret.Trim().Contains(".TXT"))
                    {
                        _fileNames.Add(ret.Trim());
                       
                    }

                }


            }

            if (!isForDownload)
            {
                clbFile.Items.Clear();
                if (_fileNames.Count > 0)
                {
                    clbFile.Items.AddRange(_fileNames.ToArray());
                }
                else
                {
                    MessageBox.Show("No file exists on SD card!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Sends command "6" and shows a message box for each reply line with exactly 13
        /// comma-separated fields, until "!" arrives. Lines with another field count are ignored.
        /// </summary>
        static void DisplayInfo()
        {
            
            _serialPort.WriteLine("6");

            string ret = "";


            while (true)
            {
                ret = _serialPort.ReadLine();

                if (string.Equals(ret.Trim(), "!"))
                {
                    break;
                }

                string[] infos = ret.Split(',');

                if (infos.Length == 13)
                {
                    // Fields 0 and 11 of the reply are not shown; the others fill the labelled
                    // rows in the order written here.
                    var infoStr = "Product Model: \t\t" + infos[12] + "\n";
                    infoStr += "Serial Number: \t\t" + infos[5] + "\n";
                    infoStr += "Firmware: \t\t" + infos[1] + "." + infos[2] + "." + infos[3] + "." + infos[4] + "\n";
                    infoStr += "Bluetooth Version: \t" + infos[6] + "\n";
                    infoStr += "Bluetooth Baudwidth: \t" + infos[7] + "bps\n";
                    infoStr += "ADC Bit: \t\t\t" + infos[8] + "\n";
                    infoStr += "ADC Ports: \t\t" + infos[9] + "\n";
                    infoStr += "Storage Capacity: \t\t" + infos[10] + "GB\n";

                    MessageBox.Show(infoStr, "ALMS Device Information", MessageBoxButtons.OK, MessageBoxIcon.Information);

                }
            }
        }

        /// <summary>
        /// Reads until a line trims to "Ready". It never returns false; a silent device surfaces as
        /// a TimeoutException thrown by ReadLine.
        /// </summary>
        static bool Reset()
        {
            _serialPort.WriteLine("A");
            string ret = "";
            while (true)
            {
                ret = _serialPort.ReadLine();

                if (string.Equals(ret.Trim(), "Ready"))
                {
                    break;
                }
                
            }
            return true;
        }

        /// <summary>
        /// Writes the device's reply to "8" plus the file name into a same-named file in
        /// outputFolder. Returns false on any exception or when the name would resolve outside that
        /// folder.
        /// </summary>
        static bool DownloadFile(string fileName, string outputFolder)
        {
            try
            {

                string outputPath = Path.Combine(outputFolder, fileName);
                // A name such as "..\X.TXT" combines to a path outside outputFolder and is refused
                // before any file is created or any command is sent.
                if (!IsInsideFolder(outputFolder, outputPath))
                {
                    return false;
                }

                // The local file is created before the command is sent, so a failed transfer can
                // leave a partial or empty file behind.
                using (StreamWriter sw = new StreamWriter(outputPath))
                {
                    _serialPort.WriteLine("8" + fileName);

                    string ret = "";
                    bool read = false;

                    // Same framing as ListFiles, with "$" as the start marker. Write adds no line
                    // terminator, so the file holds exactly the text ReadLine returned for each
                    // line.
                    while (true)
                    {
                        ret = _serialPort.ReadLine();
                        if (string.Equals(ret.Trim(), "$"))
                        {
                            ret = _serialPort.ReadLine();
                            read = true;
                        }

                        if (string.Equals(ret.Trim(), "!"))
                        {
                            break;
                        }

                        if (read)
                        {
                            sw.Write(ret);
                        }

                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Appending one separator after trimming stops a sibling folder from matching. Base
        /// "C:\Out" becomes "C:\Out\", so "C:\Out\A.TXT" passes and "C:\Outside\A.TXT" fails. The
        /// comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Resets, sends "9" plus the name, and reports success only when a "1" line follows the
        /// "@" marker. A "!" first, or any exception, yields false.
        /// </summary>
        static bool DeleteFile(string fileName)
        {
            bool blnDeleted = false;

            try
            {
                Reset();
                _serialPort.WriteLine("9" + fileName);

                string ret = "";
                bool read = false;

                while (true)
                {
                    ret = _serialPort.ReadLine();
                    if (string.Equals(ret.Trim(), "@"))
                    {
                        ret = _serialPort.ReadLine();
                        read = true;
                    }

                    if (string.Equals(ret.Trim(), "!"))
                    {
                        break;
                    }

                    if (read)
                    {
                        if (string.Equals(ret.Trim(), "1"))
                        {
                            blnDeleted = true;
                            break;
                        }

                    }

                }
            }
            catch
            {
                blnDeleted = false;
            }

            return blnDeleted;
        }

        /// <summary>
        /// Writes fileName's rows to "&lt;name&gt;.csv" in outputFolder, overwriting any existing
        /// file. Returns false if reading, parsing or writing throws; rows written before the error
        /// stay in the CSV.
        /// </summary>
        static bool DataConvert(string fileName, string outputFolder, TimeZoneInfo tzi, bool keepInvalid)
        {
            bool blnConverted = false;

            try
            {
                using (StreamReader sr = new StreamReader(fileName))
                {
                    var outputFile = Path.Combine(outputFolder, Path.GetFileNameWithoutExtension(fileName) + ".csv");
                    string header = "MID,LID,EVENT,YEAR,DATE,TIME,LANE,POSITION,DISTANCE,FC,LAT,LON,SPEED,DMI,UTCMILSEC,METER,DIMINTERVAL";

                    using (StreamWriter sw = new StreamWriter(outputFile, false))
                    {

                        sw.WriteLine(header);

                        string line = "";
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Lines that do not have exactly 16 fields come back as an empty list
                            // and add nothing to the output.
                            List<string> convertedLines = ConvertLine(line, tzi, keepInvalid);
                            if (convertedLines.Count > 0)
                            {
                                foreach (string convertedLine in convertedLines)
                                {
                                    sw.WriteLine(convertedLine);
                                }
                            }
                        }


                    }


                }

                blnConverted = true;

            }
            catch (Exception)
            {
                blnConverted = false;

            }

            return blnConverted;
        }

        /// <summary>
        /// Turns one 16-field raw line into up to four CSV rows, one per LVL1 to LVL4 field. A
        /// non-numeric field makes the parse calls throw, and that exception reaches DataConvert.
        /// </summary>
        private static List<string> ConvertLine(string line, TimeZoneInfo tzi, bool keepInvalid)
        {
            List<string> convertedLines = new List<string>();
            // .TXT - raw data file has 16 columns
            // MID|LID|LMIN|LMAX|LYST|LMST|G|DUR|LVL1|LVL2|LVL3|LVL4|LAT|LON|SPO|CNT
            // .CSV - 17 columns

            string[] values = line.Split(',');
            if (values.Length == 16)
            {
                string mID = values[0];
                string lID = values[1];
                int lvlLMIN = int.Parse(values[2]);
                int lvlLMAX = int.Parse(values[3]);
                // DISTANCE is the product of the LMIN and LMAX fields; for example, 3 and 4 give
                // 12.
                int distance = lvlLMIN * lvlLMAX;
                long lyst = Convert.ToInt64(values[4]);
                long lmst = Convert.ToInt64(values[5]);
                long g = Convert.ToInt64(values[6]);
                // For example, LYST 1000, LMST 400 and G 50 give 1000 + 50 - 400 = 650 ms after
                // the Unix epoch, which is then shifted into the chosen zone.
                long utcMilSec = lyst + g - lmst;
                DateTime dt = TimeZoneInfo.ConvertTimeFromUtc(DateTimeOffset.FromUnixTimeMilliseconds(utcMilSec).UtcDateTime, tzi);
                string yyyy = dt.Year.ToString();
                string mm = dt.Month.ToString();
                string dd = dt.Day.ToString();
                string mmdd = mm.PadLeft(2, '0') + dd.PadLeft(2, '0');

                string hour = dt.Hour.ToString();
                string minute = dt.Minute.ToString();
                string second = dt.Second.ToString();
                string milsec = dt.Millisecond.ToString();
                // Fields are zero-padded, so 9:05:03.007 becomes "090503.007". The date part above
                // gives "0307" for 7 March.
                string time = hour.PadLeft(2, '0') + minute.PadLeft(2, '0') + second.PadLeft(2, '0') + "." + milsec.PadLeft(3, '0');
                int dur = int.Parse(values[7]);
                double lat = Convert.ToDouble(values[12], CultureInfo.InvariantCulture);
                double lon = Convert.ToDouble(values[13], CultureInfo.InvariantCulture);
                double speed = Convert.ToDouble(values[14], CultureInfo.InvariantCulture);
                int dmi = Convert.ToInt32(values[15]);

                // Field 8 gets lane "L", field 9 gets "R", and fields 10 and 11 get an empty lane.
                // The METER column is i - 7, which runs from 1 to 4.
                for (int i = 8; i <= 11; i++) // i: LVL1 - LVL4
                {
                    string lane = "";
                    if (i == 8) { lane = "L"; }
                    else if (i == 9) { lane = "R"; }

                    // DUR is passed as VolToFC's second factor.
                    double fc = VolToFC(int.Parse(values[i]), dur);

                    string convertedLine = "";
                    if (keepInvalid)
                    {// Preserve all lines include -999 value
                        // for surveyor use to locate LED lights

                        convertedLine = mID + ",-1,-1," + yyyy + "," + mmdd + "," + time + "," + lID + "," + lane + "," + distance.ToString() + "," + fc.ToString(CultureInfo.InvariantCulture) + "," +
                            lat.ToString(CultureInfo.InvariantCulture) + "," + lon.ToString(CultureInfo.InvariantCulture) + "," +
                            speed.ToString(CultureInfo.InvariantCulture) + "," + dmi.ToString() + "," + utcMilSec.ToString()
                            + "," + (i - 7).ToString() + "," + lvlLMAX.ToString();

                        convertedLines.Add(convertedLine);


                    }
                    else
                    {
                        // Without keepInvalid, rows with a negative FC are dropped. This covers
                        // every negative reading, which VolToFC maps to -1.
                        if (fc >= 0)
                        {
                            convertedLine = mID + ",-1,-1," + yyyy + "," + mmdd + "," + time + "," + lID + "," + lane + "," + distance.ToString() + "," + fc.ToString(CultureInfo.InvariantCulture) + "," +
                                lat.ToString(CultureInfo.InvariantCulture) + "," + lon.ToString(CultureInfo.InvariantCulture) + "," +
                                speed.ToString(CultureInfo.InvariantCulture) + "," + dmi.ToString() + "," + utcMilSec.ToString()
                                + "," + (i - 7).ToString() + "," + lvlLMAX.ToString();
                            convertedLines.Add(convertedLine);
                        }
                    }
                }
            }
            return convertedLines;
        }
        /// <summary>
        /// Returns -1 for a negative reading, otherwise the product of the reading, the LSB
        /// voltage, the second factor and the lux-to-foot-candle constant. For example, 1000 and
        /// 2000 give 1000 * 3.125e-5 * 2000 * 0.092903 = 5.8064375.
        /// </summary>
        private static double VolToFC(int val, int volToLux)
        {
            // from ALMS Software Design Documents V1 - Firmware
            // FC = 3.125 * 10^-5 * VOUT * VTL * 0.092903
            // All input, VOUT is the ADC reading, VTL is the ADC LSB Scale (Volt/ADC code) 3.125 * 10^-5
            double fc = -1;
            double lsbVoltage = 3.125 * Math.Pow(10, -5);
            double lux2ftc = 0.092903;
            if (val >= 0)
            {
                fc = val * lsbVoltage * volToLux * lux2ftc;
            }

            return fc;
        }

        private void bDownload_Click(object sender, EventArgs e)
        {
            if (_serialPort.IsOpen)
            {
                FolderBrowserDialog fd = new FolderBrowserDialog();
                fd.Description = "Sepecify the output folder";
                fd.RootFolder = Environment.SpecialFolder.MyComputer;
                fd.SelectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (fd.ShowDialog() == DialogResult.OK)
                {
                    string outputFolder = fd.SelectedPath;

                    // Each checked file is downloaded and, unless Download Only is ticked,
                    // converted in turn. A failure shows a message and moves on to the next file.
                    foreach (var item in clbFile.CheckedItems)
                    {
                        string fileName = item.ToString();
                        // This rebuilds the same path that DownloadFile writes, so the conversion
                        // reads back the raw file just saved. The CSV lands beside it.
                        string outputFile = Path.Combine(outputFolder, fileName); // for downloaded raw file

                        lStatus.Text = "Downloading " + fileName;

                        if (DownloadFile(fileName, outputFolder))
                        {
                            lStatus.Text = "Written to " + outputFile;

                            if (!cbDownloadOnly.Checked)
                            {
                                // If no zone was selected at load, this is null, and the
                                // conversion then fails and reports an error.
                                TimeZoneInfo tzi = (TimeZoneInfo)cbTimeZone.SelectedItem;

                                lStatus.Text = "Converting  " + fileName;
                                if (!DataConvert(outputFile, outputFolder, tzi, cbKeep.Checked))
                                {
                                    MessageBox.Show("Error in converting " + fileName, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                            }
                        }
                        else
                        {
                            lStatus.Text = "Error in writting  " + outputFile;
                            MessageBox.Show(lStatus.Text, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        }

                    }

                    lStatus.Text = "";

                    // Shown after the loop whether or not individual files failed.
                    MessageBox.Show("Downloaded selected files to " + outputFolder);
                }
            }
            else
            {
                MessageBox.Show("Not connected to a device!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

        }

        private void bSelectAll_Click(object sender, EventArgs e)
        {
            // Ticks every listed item, so the next download or delete acts on all listed files.
            for (int i = 0; i < clbFile.Items.Count; i++)
            {
                clbFile.SetItemChecked(i, true);
            }
        }

        private void bUnselectAll_Click(object sender, EventArgs e)
        {
            // Clears every tick; an empty list makes both loops do nothing.
            for (int i = 0; i < clbFile.Items.Count; i++)
            {
                clbFile.SetItemChecked(i, false);
            }
        }

        /// <summary>
        /// Runs only on an open port; with no device connected it only shows a warning.
        /// </summary>
        private void bSysInfo_Click(object sender, EventArgs e)
        {
            if (_serialPort.IsOpen)
            {
                DisplayInfo();
            }
            else
            {
                MessageBox.Show("Not connected to a device!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void bReset_Click(object sender, EventArgs e)
        {
            if (_serialPort.IsOpen)
            {
                // Reset returns only true, so this message appears whenever it returns. A timeout
                // instead throws from ReadLine.
                if (Reset())
                {
                    MessageBox.Show("Reset sucessfully!");
                }
            }
            else
            {
                MessageBox.Show("Not connected to a device!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Converts a raw file already on disk. No port is needed, and the CSV is written into the
        /// source file's own folder.
        /// </summary>
        private void bConvert_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                openFileDialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                openFileDialog.FilterIndex = 1;
                openFileDialog.RestoreDirectory = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    //Get the path of specified file
                    string fileName = openFileDialog.FileName;
                    // With the "txt" filter, "C:\Data\RUN1.TXT" gives folder "C:\Data" and output
                    // "C:\Data\RUN1.csv".
                    string fileFolder = Path.GetDirectoryName(fileName);
                    string shortFileName = Path.GetFileName(fileName);

                    TimeZoneInfo tzi = (TimeZoneInfo)cbTimeZone.SelectedItem;

                    lStatus.Text = "Converting  " + shortFileName;
                    if (DataConvert(fileName, fileFolder, tzi, cbKeep.Checked))
                    {
                        MessageBox.Show("Converted " + shortFileName + " to " + fileFolder, "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show("Error in converting " + shortFileName, "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                    lStatus.Text = "";

                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes each checked file one by one. Afterwards it relists
        /// the device so clbFile shows what remains.
        /// </summary>
        private void bDelete_Click(object sender, EventArgs e)
        {
            if (!_serialPort.IsOpen)
            {
                MessageBox.Show("Not connected to a device!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else if (MessageBox.Show("Are you sure to delete selected files?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                foreach (var item in clbFile.CheckedItems)
                {
                    string fileName = item.ToString();
                    lStatus.Text = "Deleting " + fileName;

                    // Each DeleteFile call begins with its own reset, so every deletion starts
                    // from a fresh "Ready".
                    if (!DeleteFile(fileName))
                    {
                        MessageBox.Show("Failed to delete!", "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
                // Relisting runs even when some deletions failed, and it shows the empty-card
                // warning if nothing is left.
                ListFiles(false);
                lStatus.Text = "";
                 
            }
        }

        private void bAbout_Click(object sender, EventArgs e)
        {
            // Builds fixed, tab-aligned text and shows it; it reads no device or form state, so it
            // works while disconnected.
            var info = "Version: " + "\t\t 0.0.5" + "\n";
            info += "Copyright: \t Alrorix Talretec" + "\n";
            info += "Contact: \t synoto@hotmail.com" + "\n";
            MessageBox.Show(info, "ALMS Data Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }


    }
}
