using System.Threading.Tasks;
using System.Windows;

namespace SaaS.Alvalor.Win;

public partial class App : Application
{
    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        await TodoScheduler.StartAsync<TodoJob>();
    }

    protected override void OnExit(ExitEventArgs e)
    {
        // Waited on a pool thread so no continuation needs this (blocked) dispatcher thread.
        Task.Run(TodoScheduler.ShutdownAsync).Wait();
        base.OnExit(e);
    }
}
