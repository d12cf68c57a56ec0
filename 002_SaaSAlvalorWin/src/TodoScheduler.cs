using Quartz;
using Quartz.Impl;
using SaaS.Alvalor.Win.Domain;
using System;
using System.Threading.Tasks;

namespace SaaS.Alvalor.Win;

/// <summary>
/// Keeps one Quartz job per enabled, not completed to-do, keyed by its Id. Free of WPF, so the job
/// type (TodoJob in the app) is handed in at start.
/// </summary>
public static class TodoScheduler
{
    private static IScheduler _scheduler;
    private static Type _jobType;

    public static async Task StartAsync<TJob>() where TJob : IJob
    {
        _jobType = typeof(TJob);
        _scheduler = await new StdSchedulerFactory().GetScheduler();
        await _scheduler.Start();
        foreach (var item in DbContext.GetDb().GetCollection<TodoItem>("todos").FindAll())
        {
            await ScheduleAsync(item);
        }
    }

    public static Task ShutdownAsync()
    {
        return _scheduler?.Shutdown() ?? Task.CompletedTask;
    }

    /// <summary>
    /// A one-off trigger at ScheduleTime or a cron trigger; null when the item is disabled,
    /// completed, or its time has passed. Throws FormatException for a cron expression Quartz refuses.
    /// </summary>
    public static ITrigger BuildTrigger(TodoItem item)
    {
        if (!item.Enabled || item.IsCompleted)
        {
            return null;
        }
        if (item.HasCron)
        {
            return TriggerBuilder.Create().WithCronSchedule(item.CronExpression).Build();
        }
        if (item.ScheduleTime.HasValue && item.ScheduleTime.Value > DateTime.Now)
        {
            return TriggerBuilder.Create().StartAt(new DateTimeOffset(item.ScheduleTime.Value)).Build();
        }
        return null;
    }

    /// <summary>
    /// Replaces the item's job with one for its current state; false when Quartz refuses its cron
    /// expression, which then stays unscheduled.
    /// </summary>
    public static async Task<bool> ScheduleAsync(TodoItem item)
    {
        var jobKey = new JobKey(item.Id);
        await _scheduler.DeleteJob(jobKey);
        try
        {
            var trigger = BuildTrigger(item);
            if (trigger != null)
            {
                var job = JobBuilder.Create(_jobType)
                    .WithIdentity(jobKey)
                    .UsingJobData("TodoId", item.Id)
                    .UsingJobData("Title", item.Title)
                    .Build();
                await _scheduler.ScheduleJob(job, trigger);
            }
            return true;
        }
        catch (Exception ex) when (ex is FormatException || ex is SchedulerException)
        {
            // SchedulerException: a valid expression that never fires again (e.g. a past year).
            return false;
        }
    }
}
