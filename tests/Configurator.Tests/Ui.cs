using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

// WinForms under Mono is not safe across threads, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Configurator.Tests
{
    /// <summary>
    /// Runs test code on one STA thread with a WinForms message loop, as the program does; any
    /// message box that opens is closed and its text kept.
    /// </summary>
    static class Ui
    {
        public static string LastMessage;

        static readonly Lazy<SynchronizationContext> context = new Lazy<SynchronizationContext>(() =>
        {
            SynchronizationContext created = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                created = new WindowsFormsSynchronizationContext();
                SynchronizationContext.SetSynchronizationContext(created);
                var closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) =>
                {
                    foreach (var f in Application.OpenForms.Cast<Form>().Where(x => x.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        LastMessage = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                        f.Close();
                    }
                };
                closer.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return created;
        });

        public static void Run(Func<Task> body)
        {
            var done = new TaskCompletionSource<bool>();
            context.Value.Post(async x =>
            {
                try
                {
                    await body();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            if (!done.Task.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("the UI did not finish");
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// A loopback port that nothing listens on.
        /// </summary>
        public static ushort FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = (ushort)((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Starts a meter stand-in on a free loopback port and gives the port.
        /// </summary>
        public static ushort StartStandIn(Galsanor.Meters.Meter m, byte address = 0)
        {
            var port = FreePort();
            new MeterStandIn.StandIn(m, address).Start(port);
            return port;
        }

        /// <summary>
        /// Settings as on a new machine. Mono's Reset reloads the saved user file, so each setting
        /// is set to its default.
        /// </summary>
        public static void ResetSettings()
        {
            var settings = Configurator.Properties.Settings.Default;
            foreach (System.Configuration.SettingsProperty p in settings.Properties)
                settings[p.Name] = System.ComponentModel.TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString((string)p.DefaultValue);
        }

        public static object Field(object o, string name)
        {
            var type = o as Type ?? o.GetType();
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(o is Type ? null : o);
        }

        public static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
