using System;

namespace SaaS.Alvalor.Win.Domain;

public class TodoItem
{
    public string Id { get; set; }
    public string Title { get; set; }
    public DateTime? ScheduleTime { get; set; }
    public string CronExpression { get; set; }
    public bool Enabled { get; set; }
    public bool IsCompleted { get; set; }
    public DateTime? LastTriggerTime { get; set; }
    public DateTime CreateTime { get; set; }
    public DateTime UpdateTime { get; set; }
    
    /// <summary>
    /// 根据最近触发时间计算的高亮级别：0=无, 1=12小时内, 2=3小时内, 3=1小时内, 4=30分钟内
    /// </summary>
    public int NearTriggerLevel
    {
        get
        {
            if (!LastTriggerTime.HasValue)
            {
                return 0;
            }
            // Ranks how recently the item fired, not how soon it will fire: 2 hours after the last
            // trigger gives 2, and 20 minutes gives 4. A LastTriggerTime in the future makes the
            // span negative, which also gives 4.
            var timeSinceTrigger = DateTime.Now - LastTriggerTime.Value;
            if (timeSinceTrigger <= TimeSpan.FromMinutes(30))
            {
                return 4;
            }
            if (timeSinceTrigger <= TimeSpan.FromHours(1))
            {
                return 3;
            }
            if (timeSinceTrigger <= TimeSpan.FromHours(3))
            {
                return 2;
            }
            if (timeSinceTrigger <= TimeSpan.FromHours(12))
            {
                return 1;
            }
            return 0;
        }
    }
    
    /// <summary>
    /// 判断是否为 Cron 表达式类型的待办
    /// </summary>
    public bool HasCron => !string.IsNullOrEmpty(CronExpression);
}
