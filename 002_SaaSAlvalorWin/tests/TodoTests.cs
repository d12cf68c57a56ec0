using Quartz;
using Quartz.Impl;
using SaaS.Alvalor.Win;
using SaaS.Alvalor.Win.Domain;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaaS.Alvalor.Win.Tests;

/// <summary>
/// Through IAsyncLifetime, each test runs between a StartAsync and a ShutdownAsync.
/// </summary>
public class TodoTests : IAsyncLifetime
{
    // Stands for TodoJob (WPF) in the scheduler.
    public class NoopJob : IJob
    {
        public Task Execute(IJobExecutionContext context) => Task.CompletedTask;
    }

    private static TodoItem Item(DateTime? time = null, string cron = null, bool enabled = true, bool completed = false) => new TodoItem
    {
        Id = Guid.NewGuid().ToString(),
        Title = "call",
        ScheduleTime = time,
        CronExpression = cron,
        Enabled = enabled,
        IsCompleted = completed,
        CreateTime = DateTime.Now,
        UpdateTime = DateTime.Now
    };

    private static LiteDB.ILiteCollection<TodoItem> Todos => DbContext.GetDb().GetCollection<TodoItem>("todos");

    // The same named scheduler TodoScheduler started.
    private static Task<IScheduler> Scheduler() => new StdSchedulerFactory().GetScheduler();

    public Task InitializeAsync() => TodoScheduler.StartAsync<NoopJob>();

    public Task DisposeAsync() => TodoScheduler.ShutdownAsync();

    [Fact]
    public async Task StoredItemIsScheduledAtStartWithItsIdAndTitle()
    {
        // StartAsync reads the collection only when it starts, so the scheduler is stopped and
        // started again after the item is stored.
        await TodoScheduler.ShutdownAsync();
        var item = Item(DateTime.Now.AddHours(1));
        Todos.Insert(item);
        try
        {
            await TodoScheduler.StartAsync<NoopJob>();
            var job = await (await Scheduler()).GetJobDetail(new JobKey(item.Id));
            Assert.Equal(typeof(NoopJob), job.JobType);
            Assert.Equal(item.Id, job.JobDataMap.GetString("TodoId"));
            Assert.Equal("call", job.JobDataMap.GetString("Title"));
        }
        finally
        {
            // Runs even when an assert fails, so later tests see the collection as it was.
            Todos.Delete(item.Id);
        }
    }

    [Fact]
    public async Task SavingAnEditedItemReplacesItsJob()
    {
        var item = Item(DateTime.Now.AddHours(1));
        // Saving the item twice should leave one job, because ScheduleAsync deletes the item's job
        // before it builds a new one.
        Assert.True(await TodoScheduler.ScheduleAsync(item));
        item.Title = "edited";
        item.ScheduleTime = null;
        item.CronExpression = "0 0 9 * * ?";
        Assert.True(await TodoScheduler.ScheduleAsync(item));

        var scheduler = await Scheduler();
        // Assert.Single shows that the earlier one-off trigger was removed along with the old job.
        var trigger = Assert.Single(await scheduler.GetTriggersOfJob(new JobKey(item.Id)));
        Assert.IsAssignableFrom<ICronTrigger>(trigger);
        Assert.Equal("edited", (await scheduler.GetJobDetail(new JobKey(item.Id))).JobDataMap.GetString("Title"));

        // A completed item gets no trigger, so its job is deleted, yet ScheduleAsync still returns
        // true.
        item.IsCompleted = true;
        Assert.True(await TodoScheduler.ScheduleAsync(item));
        Assert.False(await scheduler.CheckExists(new JobKey(item.Id)));
    }

    /// <summary>
    /// The first two expressions make BuildTrigger throw FormatException. The third parses, but its
    /// only time lies in the past, so ScheduleJob refuses it.
    /// </summary>
    [Theory]
    [InlineData("a b c d e")]
    [InlineData("0 0 9 * * *")]
    [InlineData("0 0 0 1 1 ? 2000")]
    public async Task CronThatQuartzRefusesIsNotScheduled(string cron)
    {
        var item = Item(cron: cron);
        Assert.False(await TodoScheduler.ScheduleAsync(item));
        Assert.False(await (await Scheduler()).CheckExists(new JobKey(item.Id)));
    }

    [Fact]
    public void TimedItemGetsOneOffTriggerAtItsTime()
    {
        var time = DateTime.Now.AddMinutes(5);
        var trigger = Assert.IsAssignableFrom<ISimpleTrigger>(TodoScheduler.BuildTrigger(Item(time)));
        Assert.Equal(new DateTimeOffset(time), trigger.StartTimeUtc);
        // A repeat count of 0 means the trigger fires once.
        Assert.Equal(0, trigger.RepeatCount);
    }

    [Fact]
    public void CronItemGetsCronTrigger()
    {
        var trigger = Assert.IsAssignableFrom<ICronTrigger>(TodoScheduler.BuildTrigger(Item(cron: "0 30 8 ? * MON-FRI")));
        Assert.Equal("0 30 8 ? * MON-FRI", trigger.CronExpressionString);
    }

    /// <summary>
    /// Each row gives minutes from now, a cron expression, enabled and completed. The rows cover a
    /// time 5 minutes past, no time and no cron, a completed timed item, a disabled timed item, and
    /// a completed and a disabled cron item.
    /// </summary>
    [Theory]
    [InlineData(-5, null, true, false)]
    [InlineData(null, null, true, false)]
    [InlineData(60, null, true, true)]
    [InlineData(60, null, false, false)]
    [InlineData(null, "0 0 9 * * ?", true, true)]
    [InlineData(null, "0 0 9 * * ?", false, false)]
    public void NoTriggerForPastTimeCompletedOrDisabled(int? minutes, string cron, bool enabled, bool completed)
    {
        var time = minutes.HasValue ? DateTime.Now.AddMinutes(minutes.Value) : (DateTime?)null;
        Assert.Null(TodoScheduler.BuildTrigger(Item(time, cron, enabled, completed)));
    }

    /// <summary>
    /// The level drops as more minutes pass since the last trigger: 20→4, 45→3, 150→2, 600→1,
    /// 800→0. A trigger time 10 minutes in the future also counts as 4, and no trigger time at all
    /// gives 0.
    /// </summary>
    [Theory]
    [InlineData(null, 0)]
    [InlineData(-10, 4)]
    [InlineData(20, 4)]
    [InlineData(45, 3)]
    [InlineData(150, 2)]
    [InlineData(600, 1)]
    [InlineData(800, 0)]
    public void NearTriggerLevelByMinutesSinceTrigger(int? minutesAgo, int level)
    {
        var item = Item();
        // The sign is flipped so that a positive row value puts the trigger time in the past.
        item.LastTriggerTime = minutesAgo.HasValue ? DateTime.Now.AddMinutes(-minutesAgo.Value) : null;
        Assert.Equal(level, item.NearTriggerLevel);
    }

    [Fact]
    public void TodosRoundTripThroughDbContext()
    {
        var item = Item(new DateTime(2030, 5, 6, 7, 8, 0), completed: true);
        item.LastTriggerTime = new DateTime(2030, 1, 2, 3, 4, 5);
        Todos.Insert(item);
        try
        {
            // Read back as TodoJob reads it.
            var read = Todos.Query().Where(p => p.Id == item.Id).FirstOrDefault();
            Assert.Equal((item.Title, item.ScheduleTime, item.CronExpression, item.Enabled, item.IsCompleted, item.LastTriggerTime),
                (read.Title, read.ScheduleTime, read.CronExpression, read.Enabled, read.IsCompleted, read.LastTriggerTime));
            item.CronExpression = "0 0 9 * * ?";
            // Upsert finds the stored item by Id and updates it, with no second insert.
            Todos.Upsert(item);
            Assert.Equal("0 0 9 * * ?", Todos.FindById(item.Id).CronExpression);
        }
        finally
        {
            Todos.Delete(item.Id);
        }
    }
}
