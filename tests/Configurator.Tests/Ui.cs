using System;
using System.Linq;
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
                        LastMessage = string.Join(" ", f.Controls.Cast<Control>().Select(x => x.Text));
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

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
