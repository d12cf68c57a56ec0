using Quartz;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using SaaS.Alvalor.Win.Domain;

namespace SaaS.Alvalor.Win;

public class TodoJob : IJob
{
    public Task Execute(IJobExecutionContext context)
    {
        Debug.WriteLine("TodoJob.Execute: Job triggered");
        var todoId = context.MergedJobDataMap.GetString("TodoId");
        // The notification shows this title from the job data, not the title stored in the
        // database record.
        var title = context.MergedJobDataMap.GetString("Title");
        
        Debug.WriteLine($"TodoJob.Execute: TodoId={todoId}, Title={title}");

        var todoItem = DbContext.GetDb()
            .GetCollection<TodoItem>("todos")
            .Query()
            .Where(p => p.Id == todoId)
            .FirstOrDefault();

        if (todoItem != null)
        {
            Debug.WriteLine($"TodoJob.Execute: Found todo in database");
            
            // 检查是否有 Cron 表达式
            bool hasCron = !string.IsNullOrEmpty(todoItem.CronExpression);
            
            // The record is replaced with a copy whose LastTriggerTime is now, which feeds
            // NearTriggerLevel. One-time items are marked completed, while Cron items keep their
            // current completion status.
            DbContext.GetDb()
                .GetCollection<TodoItem>("todos")
                .Update(new TodoItem
                {
                    Id = todoItem.Id,
                    Title = todoItem.Title,
                    ScheduleTime = todoItem.ScheduleTime,
                    CronExpression = todoItem.CronExpression,
                    Enabled = todoItem.Enabled,
                    IsCompleted = hasCron ? todoItem.IsCompleted : true, // 有 Cron 则不改变完成状态，无 Cron 则设为已完成
                    LastTriggerTime = DateTime.Now,
                    CreateTime = todoItem.CreateTime,
                    UpdateTime = DateTime.Now
                });
            
            Debug.WriteLine($"TodoJob.Execute: Updated todo status, hasCron={hasCron}");

            // Quartz runs jobs on its own threads, so window access is marshalled onto the UI
            // thread. Invoke blocks the job until the notification call returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var mainWindow = Application.Current.MainWindow as MainWindow;
                if (mainWindow != null)
                {
                    Debug.WriteLine("TodoJob.Execute: Showing notification");
                    mainWindow.ShowTodoNotification(title);
                }
                else
                {
                    Debug.WriteLine("TodoJob.Execute: MainWindow is null, cannot show notification");
                }
            });
        }
        else
        {
            Debug.WriteLine($"TodoJob.Execute: Todo not found in database, Id={todoId}");
        }

        return Task.CompletedTask;
    }
}
