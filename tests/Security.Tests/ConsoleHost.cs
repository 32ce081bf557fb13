using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using StatusComm;

namespace Security.Tests
{
    /// <summary>
    /// The console's own host (002's ESECFramework with its ProductInformation, which finds the
    /// test data folder through crmiini.xml beside the assemblies), run the way its Program runs
    /// it, and the UI helpers the tests of its pages share: the check runs as the application
    /// initializer, then the main window is closed once the pages' background workers have ended,
    /// so that none of them is left calling into the next test's console.
    /// </summary>
    internal static class ConsoleHost
    {
        private static readonly Type consoleType = typeof(ESEC.ProductInformation).Assembly.GetType("ESEC.ESECFramework");

        private static readonly List<System.Windows.Forms.Timer> timers = new List<System.Windows.Forms.Timer>();

        /// <summary>
        /// Runs the console; a failure of the check is thrown once the console has closed.
        /// </summary>
        public static void RunConsole(Action<IFramework> check)
        {
            FormApplication<ESEC.ProductInformation> console = (FormApplication<ESEC.ProductInformation>)Activator.CreateInstance(consoleType, true);
            console.MainFormSize = new System.Drawing.Size(1024, 768);
            Exception failure = null;
            List<BackgroundWorker> workers = new List<BackgroundWorker>();
            console.ApplicationInitializer = new TestInitializer(delegate(IFramework framework)
            {
                try
                {
                    check(framework);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                workers.AddRange(FindAll(MainForm()).SelectMany(Workers));
                Pump(() => workers.All(w => !w.IsBusy), 20000);
            });
            try
            {
                console.Run();
                Pump(() => workers.All(w => !w.IsBusy), 5000);
            }
            finally
            {
                EndConsole();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Runs the console's Main, as its executable starts; act runs on each tick of a timer of
        /// the UI thread until Main returns.
        /// </summary>
        public static void RunMain(Action act)
        {
            System.Windows.Forms.Timer timer = NewTimer();
            Exception failure = null;
            timer.Tick += delegate
            {
                try
                {
                    act();
                }
                catch (Exception e)
                {
                    // Mono stops a timer whose tick throws, which would leave the console open
                    failure = failure ?? e;
                    OpenForms().ForEach(f => f.Close());
                }
            };
            timer.Start();
            try
            {
                consoleType.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            }
            finally
            {
                EndConsole();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        /// <summary>
        /// Closes the main window once the background workers of its pages have ended.
        /// </summary>
        public static void CloseWhenIdle(Form main)
        {
            if (FindAll(main).SelectMany(Workers).All(w => !w.IsBusy))
                main.Close();
        }

        public static Form MainForm()
        {
            return OpenForms().FirstOrDefault(f => f.GetType().FullName == "LandetroAppFramework.MainForm");
        }

        public static List<Form> OpenForms()
        {
            return Application.OpenForms.Cast<Form>().ToList();
        }

        /// <summary>
        /// A control of the open forms, of a type (and a type name).
        /// </summary>
        public static T FindControl<T>(string typeName = null) where T : Control
        {
            return OpenForms().Select(f => FindControl<T>(f, typeName)).FirstOrDefault(c => c != null);
        }

        public static T FindControl<T>(Control parent, string typeName = null) where T : Control
        {
            return (T)FindAll(parent).FirstOrDefault(c => c is T && (typeName == null || c.GetType().FullName == typeName));
        }

        public static List<Control> FindAll(Control parent)
        {
            List<Control> all = new List<Control>();
            foreach (Control child in parent.Controls)
            {
                all.Add(child);
                all.AddRange(FindAll(child));
            }
            return all;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Lets the UI thread run the Invokes of the pages' threads until done holds or the time is up.
        /// </summary>
        public static void Pump(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// A timer of the UI thread, disposed when the console closes.
        /// </summary>
        public static System.Windows.Forms.Timer NewTimer()
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timers.Add(timer);
            return timer;
        }

        /// <summary>
        /// Acts once on the form of a type (and a type name, for forms the test cannot name) one
        /// tick after it is shown, so that its Shown handler has run; modal forms block their caller.
        /// </summary>
        public static void WhenShown<T>(Action<T> act, string typeName = null) where T : Form
        {
            System.Windows.Forms.Timer timer = NewTimer();
            int seen = 0;
            timer.Tick += delegate
            {
                T form = OpenForms().OfType<T>().LastOrDefault(f => f.Visible && (typeName == null || f.GetType().Name == typeName));
                if (form == null || ++seen < 2)
                    return;
                // stopped first: the act may open further modal forms
                timer.Stop();
                act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Answers every message box shown until the console closes, noting its text.
        /// </summary>
        public static void AnswerMessages(List<string> messages, DialogResult answer)
        {
            System.Windows.Forms.Timer timer = NewTimer();
            timer.Tick += delegate
            {
                foreach (Form form in OpenForms())
                {
                    if (form.Visible && form.GetType().FullName.Contains("MessageBox") && form.DialogResult == DialogResult.None)
                    {
                        // Mono's message box draws its text, held in msgbox_text
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        messages.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        form.DialogResult = answer;
                    }
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The sums of a panel's chart's two series (allowed, blocked), of one X label or of all.
        /// </summary>
        public static double[] SeriesTotals(Control panel, string label = null)
        {
            Dundas.Charting.WinControl.Chart chart = GetField<Dundas.Charting.WinControl.Chart>(panel, "chartStatus");
            double[] totals = new double[2];
            for (int s = 0; s < 2 && s < chart.Series.Count; s++)
            {
                for (int i = 0; i < chart.Series[s].Points.Count; i++)
                {
                    if (label == null || chart.Series[s].Points[i].AxisLabel == label)
                        totals[s] += chart.Series[s].Points[i].YValues[0];
                }
            }
            return totals;
        }

        /// <summary>
        /// A field of an object, declared by its class or a base class.
        /// </summary>
        public static T GetField<T>(object target, string name)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (field != null)
                    return (T)field.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        /// <summary>
        /// Calls a method of an object (by its name and number of arguments), throwing what it throws.
        /// </summary>
        public static object Call(object target, string name, params object[] args)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method == null)
                    continue;
                try
                {
                    return method.Invoke(target, args);
                }
                catch (TargetInvocationException ex)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    throw;
                }
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        /// <summary>
        /// Disposes the test's timers and the status relay of the closed console.
        /// </summary>
        private static void EndConsole()
        {
            foreach (System.Windows.Forms.Timer timer in timers)
                timer.Dispose();
            timers.Clear();
            // the status relay is one object per process, as in the console; the next
            // console gets a new one, created on its own thread. The closed one's timer would
            // go on announcing it to the next service host started here.
            FieldInfo monitorComm = typeof(StatusMonitorComm).GetField("monitorComm", BindingFlags.Static | BindingFlags.NonPublic);
            object communication = monitorComm.GetValue(null) == null ? null : GetField<object>(monitorComm.GetValue(null), "communication");
            if (communication != null)
                GetField<System.Timers.Timer>(communication, "myTimer").Dispose();
            monitorComm.SetValue(null, null);
        }

        /// <summary>
        /// The background workers a control holds in its fields.
        /// </summary>
        private static IEnumerable<BackgroundWorker> Workers(Control control)
        {
            for (Type type = control.GetType(); type != typeof(Control); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    BackgroundWorker worker = field.FieldType == typeof(BackgroundWorker) ? (BackgroundWorker)field.GetValue(control) : null;
                    if (worker != null)
                        yield return worker;
                }
            }
        }

        private class TestInitializer : IAppInitializer
        {
            private readonly Action<IFramework> check;

            public TestInitializer(Action<IFramework> check)
            {
                this.check = check;
            }

            public bool RunInitialization(IFramework framework)
            {
                check(framework);
                Form main = MainForm();
                main.BeginInvoke(new MethodInvoker(main.Close));
                return true;
            }
        }
    }
}
