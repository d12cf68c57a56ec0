using MahApps.Metro.Controls;
using Panuon.UI.Silver;
using SaaS.Alvalor.Win.Domain;
using System;

namespace SaaS.Alvalor.Win;

public partial class AddTodoWindow : MetroWindow
{
    /// <summary>
    /// Null until a successful save, and set only by btnSave_Click.
    /// </summary>
    public TodoItem TodoItem { get; private set; }
    /// <summary>
    /// Null in create mode. In edit mode it supplies the Id, the timestamps and the prior status
    /// that carry over into the saved item.
    /// </summary>
    private readonly TodoItem _editingItem;

    public AddTodoWindow(DateTime? prefillDate)
    {
        InitializeComponent();
        
        _editingItem = null;
        
        // 设置窗口标题为"新建待办"
        Title = "新建待办";
        
        // 新建模式：默认选择定时模式
        rbTimeMode.IsChecked = true;
        rbCronMode.IsChecked = false;
        
        // 设置预填日期
        dtpScheduleTime.SelectedDateTime = prefillDate;
        
        // 设置中文区域，这样选择日期后显示也是中文
        dtpScheduleTime.Culture = new System.Globalization.CultureInfo("zh-CN");
        
        // 初始化时根据选择显示不同的面板
        UpdateModeVisibility();
    }
    
    public AddTodoWindow(TodoItem editingItem)
    {
        InitializeComponent();
        
        _editingItem = editingItem;
        
        // 设置窗口标题为"编辑待办"
        Title = "编辑待办";
        
        // 编辑模式：填充已有数据
        txtTitle.Text = editingItem.Title;
        
        // 根据已有数据判断模式
        if (!string.IsNullOrEmpty(editingItem.CronExpression))
        {
            // Cron 模式
            rbCronMode.IsChecked = true;
            rbTimeMode.IsChecked = false;
            txtCronExpression.Text = editingItem.CronExpression;
        }
        else
        {
            // 定时模式
            rbTimeMode.IsChecked = true;
            rbCronMode.IsChecked = false;
            dtpScheduleTime.SelectedDateTime = editingItem.ScheduleTime;
        }
        
        dtpScheduleTime.Culture = new System.Globalization.CultureInfo("zh-CN");
        UpdateModeVisibility();
    }

    private void UpdateModeVisibility()
    {
        // Does nothing while any of the three controls is still null, so an early call from a
        // Checked handler is harmless.
        if (panelTimeMode != null && panelCronMode != null && rbTimeMode != null)
        {
            if (rbTimeMode.IsChecked == true)
            {
                panelTimeMode.Visibility = System.Windows.Visibility.Visible;
                panelCronMode.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                panelTimeMode.Visibility = System.Windows.Visibility.Collapsed;
                panelCronMode.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }

    private void rbTimeMode_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        UpdateModeVisibility();
    }

    private void rbCronMode_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        UpdateModeVisibility();
    }

    /// <summary>
    /// Checks only the shape of the expression: after splitting on spaces, 5 to 7 non-empty fields
    /// pass, e.g. "0 0 9 * * ?" has 6 and passes, while field values themselves are never
    /// inspected.
    /// </summary>
    private static bool IsValidCronExpression(string expression)
    {
        if (string.IsNullOrWhiteSpace(expression))
            return false;

        // 简单的 Cron 表达式验证
        // 标准 Cron 格式：秒 分钟 小时 日 月 星期 年（可选）
        var parts = expression.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        
        if (parts.Length < 5 || parts.Length > 7)
            return false;

        foreach (var part in parts)
        {
            if (string.IsNullOrEmpty(part))
                return false;
        }

        return true;
    }

    private void btnSave_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        if (string.IsNullOrWhiteSpace(txtTitle.Text))
        {
            Notice.Show("请输入待办标题", "提示", 3, MessageBoxIcon.Warning);
            return;
        }
        
        bool isTimeMode = rbTimeMode.IsChecked == true;
        // Only the field for the chosen mode is filled and the other stays null, so a saved item
        // never carries both a time and a Cron expression.
        DateTime? scheduleTime = null;
        string cronExpression = null;
        
        if (isTimeMode)
        {
            scheduleTime = dtpScheduleTime.SelectedDateTime;
            if (!scheduleTime.HasValue)
            {
                Notice.Show("请选择计划时间", "提示", 3, MessageBoxIcon.Warning);
                return;
            }
        }
        else
        {
            cronExpression = txtCronExpression.Text.Trim();
            if (string.IsNullOrEmpty(cronExpression))
            {
                Notice.Show("请输入Cron表达式", "提示", 3, MessageBoxIcon.Warning);
                return;
            }
            if (!IsValidCronExpression(cronExpression))
            {
                Notice.Show("无效的Cron表达式格式", "提示", 3, MessageBoxIcon.Warning);
                return;
            }
        }
        
        if (_editingItem != null)
        {
            // Example, editing an item that already fired and is completed: picking a future time
            // re-enables it and clears IsCompleted, while a past time keeps its old Enabled and
            // IsCompleted values. Cron mode always saves the item enabled and not completed.
            bool hasFutureTime = scheduleTime.HasValue && scheduleTime.Value > DateTime.Now;
            
            // A new object is built rather than changing _editingItem, so the original is left
            // untouched if the caller discards the result.
            TodoItem = new TodoItem
            {
                Id = _editingItem.Id,
                Title = txtTitle.Text,
                ScheduleTime = scheduleTime,
                CronExpression = cronExpression,
                Enabled = isTimeMode ? (hasFutureTime || _editingItem.Enabled) : true,
                IsCompleted = isTimeMode ? (!hasFutureTime && _editingItem.IsCompleted) : false,
                LastTriggerTime = _editingItem.LastTriggerTime,
                CreateTime = _editingItem.CreateTime,
                UpdateTime = DateTime.Now
            };
        }
        else
        {
            TodoItem = new TodoItem
            {
                Id = Guid.NewGuid().ToString(),
                Title = txtTitle.Text,
                ScheduleTime = scheduleTime,
                CronExpression = cronExpression,
                Enabled = true,
                IsCompleted = false,
                LastTriggerTime = null,
                CreateTime = DateTime.Now,
                UpdateTime = DateTime.Now
            };
        }
        
        DialogResult = true;
        Close();
    }

    private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }
}
