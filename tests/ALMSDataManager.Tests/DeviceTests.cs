/*
 * Runs FormMain against AlmsDevice.exe, which socat serves behind a pseudo-terminal linked at a
 * fixed path, so the program opens it as an ordinary serial port. Each test lays its files on a
 * fresh card folder and starts the link through Start or Link, then drives the form through Ui on
 * the form's own thread; Dispose stops socat and removes the link. AlmsDevice.exe reads card files
 * only when a command asks for them, so a test may change or delete files after Start and the
 * device answers from what is there at that moment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ALMSDataManager.Tests
{
    // The jobs that talk to the device, run against the stand-in in stubs/ that socat links to a pseudo-terminal.
    public class DeviceTests : IDisposable
    {
        /// <summary>
        /// One fixed link path serves every test, so two tests at once would clash; the assembly
        /// turns off parallel test runs.
        /// </summary>
        const string Port = "/dev/ttyUSB9";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty card folder.
        /// </summary>
        readonly string card = FormMainTests.NewFolder();
        Process device;

        // Puts the files (each holding FormMainTests.Raw) on the card and starts the stand-in on it.
        void Start(params string[] files)
        {
            // Each file ends in "\r\n" like the device's own lines, and names must match the
            // "*.TXT" pattern that AlmsDevice.exe lists.
            foreach (var file in files) { File.WriteAllText(Path.Combine(card, file), FormMainTests.Raw + "\r\n"); }
            Link("mono " + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AlmsDevice.exe") + " " + card);
        }

        // Runs the command as the device's end of the line.
        void Link(string command)
        {
            // A link left by an earlier run is removed first, so the wait below sees only the one
            // this socat makes; File.Delete does nothing when there is none.
            File.Delete(Port);
            device = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + Port + ",raw,echo=0 \"EXEC:" + command + "\"") { UseShellExecute = false });
            // Polls up to 100 times at 50 ms, about 5 s, for the link to appear; if it never does,
            // the loop ends silently and the trouble shows later in the test.
            for (int i = 0; i < 100 && !File.Exists(Port); i++) { Thread.Sleep(50); }
        }

        public void Dispose()
        {
            // Kills socat only while it still runs and waits for it to end, so the next test can
            // reuse the link path.
            if (device != null && !device.HasExited) { device.Kill(); device.WaitForExit(); }
            File.Delete(Port);
        }

        // Picks the stand-in's port and clicks Connect, as a user does.
        static List<string> Connect(FormMain form)
        {
            // Returns every dialog the click raises, each as "caption: text"; a clean connect
            // raises none.
            Ui.Get<ComboBox>(form, "cbCOM").SelectedItem = Port;
            return Ui.Click(form, "bConnection");
        }

        static string[] Listed(FormMain form)
        {
            // Reads the file list straight from the form's private field.
            return Ui.Get<CheckedListBox>(form, "clbFile").Items.Cast<string>().ToArray();
        }

        [Fact]
        public void ConnectListsTheCardAndDisconnectClearsIt()
        {
            Start("RUN1.TXT", "RUN2.TXT");
            Ui.Run(form =>
            {
                // No dialog on success, and the list comes in name order because AlmsDevice.exe
                // sorts the card's files.
                Assert.Empty(Connect(form));
                Assert.Equal(new[] { "RUN1.TXT", "RUN2.TXT" }, Listed(form));
                Assert.Equal("Disconnect", Ui.Get<Button>(form, "bConnection").Text);
                Assert.True(Ui.Get<PictureBox>(form, "pbConnection").Visible);
                // The same button disconnects once connected.
                Ui.Click(form, "bConnection");
                Assert.Empty(Listed(form));
                Assert.False(Ui.Get<SerialPort>(form, "_serialPort").IsOpen);
            });
        }

        [Fact]
        public void ConnectWarnsOfAnEmptyCard()
        {
            // With no files the device still sends its "#" and "!" lines, with nothing between
            // them.
            Start();
            Ui.Run(form => Assert.Equal(new[] { "Warning: No file exists on SD card!" }, Connect(form)));
        }

        [Fact]
        public void ConnectToADeviceThatDoesNotAnswerFailsAndClosesThePort()
        {
            // sleep keeps the line open but never writes a byte, so the connect gets no "Ready"
            // answer.
            Link("sleep 60");
            Ui.Run(form =>
            {
                Assert.Equal(new[] { ": Failed to connect!" }, Connect(form)); // after the 15 s read timeout
                Assert.Equal("Connect", Ui.Get<Button>(form, "bConnection").Text);
                Assert.False(Ui.Get<PictureBox>(form, "pbConnection").Visible);
                Assert.False(Ui.Get<SerialPort>(form, "_serialPort").IsOpen);
            });
        }

        /// <summary>
        /// Runs once without and once with cbDownloadOnly; cbKeep keeps the invalid reading, so the
        /// csv must hold all four rows.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DownloadWritesTheCheckedFilesAndTheirCsv(bool downloadOnly)
        {
            Start("RUN1.TXT", "RUN2.TXT");
            var output = FormMainTests.NewFolder();
            Ui.Run(form =>
            {
                Connect(form);
                Ui.SelectTimeZone(form, "Asia/Tokyo");
                Ui.Get<CheckBox>(form, "cbDownloadOnly").Checked = downloadOnly;
                Ui.Get<CheckBox>(form, "cbKeep").Checked = true;
                // Index 0 is RUN1.TXT in the sorted list, so RUN2.TXT must not be written.
                Ui.Get<CheckedListBox>(form, "clbFile").SetItemChecked(0, true);
                // The first dialog seen is the folder chooser that Choose answers, so index 1 is
                // the first message after it.
                Assert.Equal(": Downloaded selected files to " + output, Ui.Click(form, "bDownload", Ui.Choose(output))[1]);
            });
            Assert.Equal(File.ReadAllLines(Path.Combine(card, "RUN1.TXT")), File.ReadAllLines(Path.Combine(output, "RUN1.TXT")));
            Assert.False(File.Exists(Path.Combine(output, "RUN2.TXT")));
            var csv = Path.Combine(output, "RUN1.csv");
            if (downloadOnly) { Assert.False(File.Exists(csv)); }
            else { FormMainTests.AssertConverted(csv, "1,2,3,4"); }
        }

        [Fact]
        public void DownloadReportsFilesItCannotWriteOrConvert()
        {
            // Both files are made, then BAD.TXT is overwritten so its LVL1 reads "x"; the device
            // serves the new text since it reads the file only on request.
            Start("BAD.TXT", "RUN1.TXT");
            File.WriteAllText(Path.Combine(card, "BAD.TXT"), FormMainTests.Raw.Replace("1000,", "x,") + "\r\n");
            var output = FormMainTests.NewFolder();
            Directory.CreateDirectory(Path.Combine(output, "RUN1.TXT")); // a folder of that name is in the way
            Ui.Run(form =>
            {
                Connect(form);
                Ui.SelectTimeZone(form, "Asia/Tokyo");
                Ui.Click(form, "bSelectAll");
                // BAD.TXT sorts before RUN1.TXT, so its conversion error comes first, then
                // RUN1.TXT's write error, and the summary still follows both.
                Assert.Equal(new[] { ": Error in converting BAD.TXT", ": Error in writting  " + Path.Combine(output, "RUN1.TXT"), ": Downloaded selected files to " + output },
                    Ui.Click(form, "bDownload", Ui.Choose(output)).Skip(1));
            });
        }

        [Fact]
        public void DeleteRemovesTheCheckedFilesFromTheCard()
        {
            Start("A.TXT", "B.TXT", "C.TXT", "D.TXT");
            Ui.Run(form =>
            {
                Connect(form);
                var files = Ui.Get<CheckedListBox>(form, "clbFile");
                // Indexes 0, 1 and 3 are A, B and D in sorted order; C stays unchecked.
                foreach (var i in new[] { 0, 1, 3 }) { files.SetItemChecked(i, true); }
                File.Delete(Path.Combine(card, "D.TXT")); // gone behind the program's back: the device answers 0
                // Ui.Yes answers the confirmation; A and B go, and the failure for D is reported
                // once.
                Assert.Equal(new[] { ": Are you sure to delete selected files?", ": Failed to delete!" }, Ui.Click(form, "bDelete", Ui.Yes));
                // The list after the delete matches what is left on the card.
                Assert.Equal(new[] { "C.TXT" }, Listed(form));
            });
            Assert.Equal(new[] { "C.TXT" }, Directory.GetFiles(card).Select(Path.GetFileName));
        }

        [Fact]
        public void SystemInfoShowsTheDeviceLine()
        {
            Start("A.TXT");
            Ui.Run(form =>
            {
                Connect(form);
                var info = Assert.Single(Ui.Click(form, "bSysInfo"));
                // the "\r" that ends the device's line stays on its last field, the model
                Assert.StartsWith("ALMS Device Information: Product Model: \t\tALMS stand-in\r\nSerial Number: \t\tSN-STANDIN\nFirmware: \t\t1.0.5.0\n", info);
                Assert.EndsWith("Bluetooth Baudwidth: \t115200bps\nADC Bit: \t\t\t24\nADC Ports: \t\t4\nStorage Capacity: \t\t32GB\n", info);
            });
        }

        [Fact]
        public void ResetSaysSo()
        {
            Start("A.TXT");
            Ui.Run(form =>
            {
                Connect(form);
                // Only the dialog is checked; nothing on the card is inspected.
                Assert.Equal(new[] { ": Reset sucessfully!" }, Ui.Click(form, "bReset"));
            });
        }
    }
}
