using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The tests share the saved settings and the one X display: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuateBex.Tests
{
    /// <summary>Each test starts from the default settings.</summary>
    public abstract class SettingsTest
    {
        internal static Properties.Settings Saved => Properties.Settings.Default;

        protected SettingsTest()
        {
            foreach (SettingsProperty setting in Saved.Properties)
                if (setting.Attributes[typeof(UserScopedSettingAttribute)] != null)
                    Saved[setting.Name] = setting.DefaultValue;
            Saved.Save();
        }
    }

    static class Ui
    {
        /// <summary>
        /// Runs the action with a WinForms timer that closes every message box it opens,
        /// and returns "caption|text" of each. After 20 s it closes every open form, so a test never hangs.
        /// </summary>
        public static List<string> CloseMessageBoxes(Action action)
        {
            var shown = new List<string>();
            var started = DateTime.Now;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    var text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        shown.Add(form.Text + "|" + text.GetValue(form));
                        form.Close();
                    }
                    else if (DateTime.Now - started > TimeSpan.FromSeconds(20))
                    {
                        shown.Add("timed out");
                        form.Close();
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return shown;
        }

        /// <summary>Starts a stand-in from stubs/ and adds each line it prints to the collection.</summary>
        public static System.Diagnostics.Process StartStandIn(string program, string script, string arguments,
            System.Collections.Concurrent.BlockingCollection<string> lines)
        {
            var standIn = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(
                program, "\"" + RepoPath("stubs/" + script) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            standIn.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
            standIn.BeginOutputReadLine();
            return standIn;
        }

        /// <summary>A path in the checkout, from the test assembly's folder (tests/bin/Debug/net48).</summary>
        public static string RepoPath(string path)
        {
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..", path));
        }

        /// <summary>A control of the form, found by its designer name.</summary>
        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
