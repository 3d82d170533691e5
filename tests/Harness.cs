using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using vsoftware_comman_api;

namespace IxroVio.Tests
{
    /// <summary>
    /// Drives the program's own code as its start and its menus join it: the main window built
    /// as Program.Main builds it, the sample opened as File > Open does after the dialog's OK.
    /// </summary>
    static class Harness
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs")))
                {
                    dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
                }
                return dir;
            }
        }

        public static string SampleNsf => Path.Combine(RepoRoot, "stubs", "sample", "sample.nsf");

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ixrovio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>The main window, shown so that its Load runs as at the program's start.</summary>
        public static global::IxroVio.IxroVio NewMainForm()
        {
            var form = new global::IxroVio.IxroVio();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// What File > Open does once BrowseLoadDialog closes with OK on these paths: the sources
        /// handed back, the tree cleared and bw_DoWork run with a progress callback.
        /// </summary>
        public static void OpenSample(global::IxroVio.IxroVio form, params string[] paths)
        {
            if (paths.Length == 0)
            {
                paths = new[] { SampleNsf };
            }
            var sources = new List<sourceFileList>();
            foreach (string path in paths)
            {
                sources.Add(new sourceFileList { FilePath = path, FileName = Path.GetFileNameWithoutExtension(path) });
            }
            string temp = TempDir();
            Set(form, "tempPath", temp);
            Set(form, "sourceFileListData", sources);
            Set(form, "FolderList", new List<clsFolderList>());
            Get<TreeView>(form, "treeView1").Nodes.Clear();
            Call(form, "bw_DoWork", new Progress());
            Application.DoEvents();
        }

        /// <summary>
        /// Runs action, which shows modal windows, while tick runs on this thread every interval
        /// milliseconds to drive them.
        /// </summary>
        public static void WhileTicking(Action action, Action tick, int interval = 100)
        {
            var timer = new Timer { Interval = interval };
            timer.Tick += (s, e) => tick();
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        /// <summary>
        /// Runs open (which shows a modal T) and, once the T is shown, act on it; the dialog is
        /// closed afterwards if act left it open, and a failure in act is thrown here.
        /// </summary>
        public static void WithDialog<T>(Action open, Action<T> act) where T : Form
        {
            Exception failure = null;
            bool done = false;
            WhileTicking(open, () =>
            {
                var dialog = done ? null : Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (dialog == null)
                {
                    return;
                }
                done = true;
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                if (!dialog.IsDisposed && dialog.Visible)
                {
                    dialog.Close();
                }
            }, 50);
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            foreach (MethodInfo m in type.GetMethods(Any))
            {
                if (m.Name == method && m.GetParameters().Length == args.Length)
                {
                    try
                    {
                        return m.Invoke(target is Type ? null : target, args);
                    }
                    catch (TargetInvocationException ex)
                    {
                        throw ex.InnerException;
                    }
                }
            }
            throw new MissingMethodException(type.Name, method);
        }

        public static T Get<T>(object target, string name)
        {
            return (T)Member(target, name, false, null);
        }

        public static void Set(object target, string name, object value)
        {
            Member(target, name, true, value);
        }

        static object Member(object target, string name, bool write, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, Any);
                if (field != null)
                {
                    if (write) field.SetValue(target, value);
                    return field.GetValue(target);
                }
                PropertyInfo property = type.GetProperty(name, Any);
                if (property != null)
                {
                    if (write) property.SetValue(target, value);
                    return property.GetValue(target);
                }
            }
            throw new MissingMemberException(target.GetType().Name, name);
        }

        /// <summary>A progress callback for jobs run on the test's own thread.</summary>
        public class Progress : IProgressCallback
        {
            public List<string> Texts = new List<string>();
            public bool Ended;
            public void Begin(int minimum, int maximum) { }
            public void SetText(string text) { Texts.Add(text); }
            public void StepTo(int val) { }
            public void End() { Ended = true; }
            public bool IsAborting => false;
        }
    }
}
