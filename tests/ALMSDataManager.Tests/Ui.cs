/*
 * Drives FormMain as a user would. Run builds and shows the form on its own thread and runs the
 * test body there, carrying any exception back to the caller; Get and Call reach private fields
 * and static methods by reflection; Click presses a button and, through a timer that keeps ticking
 * while the button's modal dialogs run, records and answers each dialog. Parallel tests are off
 * for the whole assembly, since tests share Application.OpenForms and one serial link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALMSDataManager.Tests
{
    // Opens FormMain as Program does, on a thread of its own, clicks its buttons and answers the dialogs they open.
    static class Ui
    {
        /// <summary>
        /// Covers private, public, instance and static members.
        /// </summary>
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Run(Action<FormMain> body)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    using (var form = new FormMain())
                    {
                        form.Show();
                        body(form);
                        form.Close();
                    }
                }
                catch (Exception e) { error = e; }
            });
            // WinForms and its common dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // An exception on another thread would not fail the test, so it is caught there and
            // rethrown here with the original kept as inner exception.
            if (error != null) { throw new Exception("FormMain: " + error.Message, error); }
        }

        public static T Get<T>(object owner, string name)
        {
            // Walks up the base types because GetField does not return private fields declared on
            // a base class.
            for (var type = owner.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(name, Members);
                if (field != null) { return (T)field.GetValue(owner); }
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static object Call(string method, params object[] args)
        {
            // A null target works only because the method is static.
            return typeof(FormMain).GetMethod(method, Members).Invoke(null, args);
        }

        // Clicks the button and answers each dialog that opens in turn (by default OK); returns "caption: text" of each.
        public static List<string> Click(FormMain form, string button, params Action<Form>[] answers)
        {
            var seen = new List<string>();
            Form last = null;
            // A WinForms timer ticks on the form's thread, also inside a modal dialog's message
            // loop, so it sees each box while PerformClick is still waiting.
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Takes the newest visible form other than the main one and the box just handled,
                // which can stay visible for a tick after its DialogResult is set.
                var box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form && f != last && f.Visible);
                if (box == null) { return; }
                last = box;
                // A form without the msgbox_text field records an empty text after its caption.
                var text = box.GetType().GetField("msgbox_text", Members);
                seen.Add(box.Text + ": " + (text == null ? "" : text.GetValue(box)));
                // The nth dialog gets the nth answer; any further dialog is closed with OK.
                if (seen.Count <= answers.Length) { answers[seen.Count - 1](box); }
                else { box.DialogResult = DialogResult.OK; }
            };
            timer.Start();
            Get<Button>(form, button).PerformClick();
            // PerformClick returns only after the handler and every dialog it opened have
            // finished, so the timer can stop here.
            timer.Dispose();
            return seen;
        }

        public static readonly Action<Form> Yes = box => box.DialogResult = DialogResult.Yes;

        // Picks the path in the file or folder dialog and presses its OK or Open button.
        public static Action<Form> Choose(string path)
        {
            return box =>
            {
                // Reads private fields of the runtime's WinForms dialog forms by name; Get throws
                // MissingFieldException where they are named differently.
                var dialog = Get<CommonDialog>(box, "owner");
                var folder = dialog as FolderBrowserDialog;
                if (folder != null)
                {
                    folder.SelectedPath = path;
                    Get<Button>(dialog, "okButton").PerformClick();
                }
                else
                {
                    Get<ComboBox>(dialog, "fileNameComboBox").Text = path;
                    Get<Button>(dialog, "openSaveButton").PerformClick();
                }
            };
        }

        public static void SelectTimeZone(FormMain form, string id)
        {
            var zones = Get<ComboBox>(form, "cbTimeZone");
            // First throws if the id is not among the listed zones.
            zones.SelectedItem = zones.Items.Cast<TimeZoneInfo>().First(z => z.Id == id);
        }
    }
}
