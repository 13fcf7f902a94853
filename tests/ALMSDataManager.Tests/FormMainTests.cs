/*
 * Tests FormMain with no device: the startup lists, converting a raw .TXT file to csv, the
 * selection buttons, the guard on device jobs and the About box. Raw is one device line and
 * AssertConverted holds the csv expected from it in Asia/Tokyo; DeviceTests uses both for
 * downloaded files too. Each test makes its own temp folder with NewFolder and drives the form
 * through Ui.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ALMSDataManager.Tests
{
    public class FormMainTests
    {
        // MID,LID,LMIN,LMAX,LYST,LMST,G,DUR,LVL1,LVL2,LVL3,LVL4,LAT,LON,SPO,CNT; LVL2 is an invalid reading.
        public const string Raw = "M1,L1,4,250,1700000000000,5000,5023,100,1000,-999,2000,3000,45.5,-73.5,60.5,42";
        /// <summary>
        /// The csv's column names, which must be its first line exactly.
        /// </summary>
        const string Header = "MID,LID,EVENT,YEAR,DATE,TIME,LANE,POSITION,DISTANCE,FC,LAT,LON,SPEED,DMI,UTCMILSEC,METER,DIMINTERVAL";

        internal static string NewFolder()
        {
            // A GUID in the name keeps the folders of different tests apart.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "alms-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        // Checks the csv that Raw gives in Asia/Tokyo: one row for each reading kept, in the order of the METER column.
        internal static void AssertConverted(string csv, string meters)
        {
            var lines = File.ReadAllLines(csv);
            Assert.Equal(Header, lines[0]);
            // Rows are split on "," with no quoting, so no expected field may hold a comma.
            var rows = lines.Skip(1).Select(l => l.Split(',')).ToArray();
            // Column 15 is METER; for example "1,3,4" when the -999 second reading is dropped.
            Assert.Equal(meters, string.Join(",", rows.Select(r => r[15])));
            // Raw's LID, L1, lands in LANE while LID and EVENT are -1; DATE and TIME are the
            // Asia/Tokyo local time, nine hours ahead of UTC.
            Assert.Equal("M1,-1,-1,2023,1115,071320.023,L1,L,1000", string.Join(",", rows[0].Take(9)));
            // 1000 × 3.125e-5 × 100 × 0.092903 is 0.290321875; it is compared as a number to 12
            // decimal places, parsed with the invariant culture since the csv uses ".".
            Assert.Equal(1000 * 3.125e-5 * 100 * 0.092903, double.Parse(rows[0][9], CultureInfo.InvariantCulture), 12);
            // 1700000000023 is LYST 1700000000000 plus 23 ms, the gap between G 5023 and LMST
            // 5000; LAT, LON, SPO and CNT carry over as written and the last column equals LMAX,
            // 250.
            Assert.Equal("45.5,-73.5,60.5,42,1700000000023,1,250", string.Join(",", rows[0].Skip(10)));
            // When the invalid reading is kept, its row, METER 2, has FC -1.
            if (meters.Contains("2")) { Assert.Equal("-1", rows[1][9]); }
        }

        [Fact]
        public void StartListsPortsAndTimeZones()
        {
            Ui.Run(form =>
            {
                Assert.Equal(SerialPort.GetPortNames(), (string[])Ui.Get<ComboBox>(form, "cbCOM").DataSource);
                var zones = Ui.Get<ComboBox>(form, "cbTimeZone");
                Assert.Equal(TimeZoneInfo.GetSystemTimeZones().Select(z => z.Id), zones.Items.Cast<TimeZoneInfo>().Select(z => z.Id));
                // The last zone whose standard name matches the local one must be selected; if
                // none matches, both sides are null and the check still passes.
                Assert.Same(zones.Items.Cast<TimeZoneInfo>().LastOrDefault(z => z.StandardName == TimeZone.CurrentTimeZone.StandardName), zones.SelectedItem);
                Assert.False(Ui.Get<PictureBox>(form, "pbConnection").Visible);
            });
        }

        /// <summary>
        /// With keepInvalid false, the -999 reading, METER 2, is dropped.
        /// </summary>
        [Theory]
        [InlineData(false, "1,3,4")]
        [InlineData(true, "1,2,3,4")]
        public void ConvertFromRawFileWritesCsvBesideIt(bool keepInvalid, string meters)
        {
            var folder = NewFolder();
            var raw = Path.Combine(folder, "RUN1.TXT");
            File.WriteAllText(raw, Raw + "\r\n");
            Ui.Run(form =>
            {
                // Set inside Run, so only the form's thread, which does the conversion, changes
                // culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // the csv keeps its "." and "," all the same
                Ui.Get<CheckBox>(form, "cbKeep").Checked = keepInvalid;
                Ui.SelectTimeZone(form, "Asia/Tokyo");
                // Index 1 skips the file chooser that Choose answers; the csv lands beside the
                // .TXT file.
                Assert.Equal(": Converted RUN1.TXT to " + folder, Ui.Click(form, "bConvert", Ui.Choose(raw))[1]);
            });
            AssertConverted(Path.Combine(folder, "RUN1.csv"), meters);
        }

        [Fact]
        public void ConvertReportsAFileItCannotRead()
        {
            var folder = NewFolder();
            var raw = Path.Combine(folder, "BAD.TXT");
            // Only LVL1's "1000," matches, leaving one field that is not a number.
            File.WriteAllText(raw, Raw.Replace("1000,", "x,") + "\r\n");
            Ui.Run(form =>
            {
                Ui.SelectTimeZone(form, "Asia/Tokyo");
                Assert.Equal(": Error in converting BAD.TXT", Ui.Click(form, "bConvert", Ui.Choose(raw))[1]);
            });
            // DataConvert is static and called by reflection; it returns false for a file that is
            // not there.
            Assert.False((bool)Ui.Call("DataConvert", Path.Combine(folder, "NONE.TXT"), folder, TimeZoneInfo.Utc, false));
        }

        [Fact]
        public void SelectAllAndUnselectAllCheckEveryFile()
        {
            Ui.Run(form =>
            {
                var files = Ui.Get<CheckedListBox>(form, "clbFile");
                // Items are added directly, since no device is connected to list them.
                files.Items.AddRange(new object[] { "A.TXT", "B.TXT" });
                Ui.Click(form, "bSelectAll");
                Assert.Equal(2, files.CheckedItems.Count);
                Ui.Click(form, "bUnselectAll");
                Assert.Empty(files.CheckedItems);
            });
        }

        [Fact]
        public void DeviceJobsNeedADevice()
        {
            Ui.Run(form =>
            {
                // Each job shows exactly one dialog with an empty caption; for bDelete, Ui.Yes
                // answers that one warning.
                Assert.Equal(new[] { ": Not connected to a device!" }, Ui.Click(form, "bDownload"));
                Assert.Equal(new[] { ": Not connected to a device!" }, Ui.Click(form, "bReset"));
                Assert.Equal(new[] { ": Not connected to a device!" }, Ui.Click(form, "bSysInfo"));
                Assert.Equal(new[] { ": Not connected to a device!" }, Ui.Click(form, "bDelete", Ui.Yes));
            });
        }

        [Fact]
        public void AboutShowsTheVersion()
        {
            // The About box's caption begins the single entry.
            Ui.Run(form => Assert.StartsWith("ALMS Data Manager: Version:", Assert.Single(Ui.Click(form, "bAbout"))));
        }
    }
}
