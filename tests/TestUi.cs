using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrameVoMain;

namespace BrameVoScope.Tests
{
    /// <summary>Reaches the program's windows, controls and handlers the way a user's click or wheel does.</summary>
    static class TestUi
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        public static string SettingsFile
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "CSZScope", "cszscope.xml"); }
        }

        /// <summary>Texts of the message boxes shown so far; each box is answered with its default button.</summary>
        public static readonly List<string> Messages = new List<string>();

        static bool answering;

        /// <summary>
        /// Opens the main window as the program does, without saved settings, and a new empty wave
        /// window in it (File > New > Empty wave).
        /// </summary>
        public static MainForm OpenMainForm()
        {
            AnswerMessageBoxes();
            var main = new MainForm();
            main.Show();
            Application.DoEvents();
            Call(main, "CreateEmptyWave", null, EventArgs.Empty);
            Application.DoEvents();
            return main;
        }

        /// <summary>From now on answers each message box and records its text in Messages; starts without settings.</summary>
        public static void AnswerMessageBoxes()
        {
            if (!answering)
            {
                answering = true;
                Application.Idle += (s, e) => AnswerShownMessageBoxes();
            }
            Messages.Clear();
            File.Delete(SettingsFile);
        }

        /// <summary>Closes the message boxes on screen and records their texts in Messages.</summary>
        public static void AnswerShownMessageBoxes()
        {
            foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
            {
                Messages.Add(Field<string>(box, "msgbox_text"));
                box.Close();
            }
        }

        /// <summary>Closes the main window and drops the settings it saved.</summary>
        public static void Close(Form main)
        {
            main.Close();
            main.Dispose();
            File.Delete(SettingsFile);
        }

        /// <summary>
        /// Runs act on the first window whose type name is typeName once it is open, e.g. a modal
        /// dialog that the code under test shows; act answers and closes it.
        /// </summary>
        public static void WhenShown(string typeName, Action<Form> act)
        {
            EventHandler idle = null;
            idle = (s, e) =>
            {
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible);
                if (f == null)
                    return;
                Application.Idle -= idle;
                act(f);
            };
            Application.Idle += idle;
        }

        /// <summary>Hardware > LAN connect to host through the program's host dialog.</summary>
        public static void Connect(MainForm main, string host = "scope-test")
        {
            WhenShown("InputBoxHostname", f =>
            {
                All(f).OfType<ComboBox>().Single().Text = host;
                f.DialogResult = DialogResult.OK;
            });
            Call(main, "ConnectLAN_Click", null, EventArgs.Empty);
        }

        /// <summary>Run/Stop if a run is on, then waits until the capture thread has ended.</summary>
        public static void StopRun(MainForm main)
        {
            if (main.IsDisposed)
                return;
            if (Field<AppSetting>(main, "appSet").Run)
                Call(main, "ButtonRun_Click", null, EventArgs.Empty);
            var t = Field<System.Threading.Thread>(main, "tCapture");
            Xunit.Assert.True(WaitFor(() => t == null || !t.IsAlive));
        }

        /// <summary>The file name the last answered file dialog came up with.</summary>
        public static string DefaultName;

        /// <summary>Answers the next file dialog (Mono shows it as a DialogForm): types path, clicks Open/Save.</summary>
        public static void AnswerFileDialog(FileDialog dialog, string path)
        {
            WhenShown("DialogForm", f => AnswerShownFileDialog(dialog, path));
        }

        /// <summary>Types path into the file dialog on screen and clicks Open/Save.</summary>
        public static void AnswerShownFileDialog(FileDialog dialog, string path)
        {
            DefaultName = dialog.FileName;
            Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Field<Button>(dialog, "openSaveButton").PerformClick();
        }

        /// <summary>The way the mouse turns a dial: one wheel event, 120 per notch.</summary>
        public static void Wheel(Dial.Dial dial, int delta)
        {
            Call(dial, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 5, 5, delta));
            Application.DoEvents();
        }

        /// <summary>
        /// Real X input through xdotool, e.g. "mousemove 10 20 click 4": Mono routes it as it routes a
        /// user's mouse. Pumps messages while it runs and a little after.
        /// </summary>
        public static void Xdo(string args)
        {
            using (var p = XdoStart(args))
                Xunit.Assert.True(WaitFor(() => p.HasExited));
            WaitFor(() => false, 300);
        }

        /// <summary>Starts xdotool and returns at once.</summary>
        public static System.Diagnostics.Process XdoStart(string args)
        {
            return System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", args) { UseShellExecute = false });
        }

        /// <summary>Screen position of the point (x, y) of c, as xdotool takes it.</summary>
        public static string At(Control c, int x, int y)
        {
            var p = c.PointToScreen(new System.Drawing.Point(x, y));
            return p.X + " " + p.Y;
        }

        /// <summary>The rows of a sheet of an .xlsx file, each a column letter to value map.</summary>
        public static List<IDictionary<string, object>> Sheet(string file, string name)
        {
            return MiniExcelLibs.MiniExcel.Query(file, sheetName: name).Cast<IDictionary<string, object>>().ToList();
        }

        /// <summary>Pumps the message queue until cond holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> cond, int ms = 5000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!cond())
            {
                if (DateTime.Now > end)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        public static T Field<T>(object o, string name)
        {
            return (T)FindField(o.GetType(), name).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            FindField(o.GetType(), name).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            for (var t = o.GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m != null)
                    return m.Invoke(o, args);
            }
            throw new MissingMethodException(o.GetType().Name, name);
        }

        static FieldInfo FindField(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f;
            }
            throw new MissingFieldException(name);
        }
    }
}
