using LiteDB;
using MahApps.Metro.Controls;
using Panuon.UI.Silver;
using SaaS.Alvalor.Win.Domain;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SaaS.Alvalor.Win;

public partial class MainWindow : MetroWindow
{
    public MainWindow()
    {
        InitializeComponent();
        RefreshList();
    }

    /// <summary>
    /// Fetches the collection from DbContext on each access instead of holding it.
    /// </summary>
    private static ILiteCollection<TodoItem> Todos => DbContext.GetDb().GetCollection<TodoItem>("todos");

    private void RefreshList()
    {
        // Reloads everything on each refresh, so the grid always shows the stored state.
        gridTodos.ItemsSource = Todos.FindAll().OrderBy(p => p.CreateTime).ToList();
    }

    /// <summary>
    /// Called by TodoJob on the dispatcher thread once the item's new state is stored.
    /// </summary>
    public void ShowTodoNotification(string title)
    {
        Notice.Show(title, Properties.Resources.MainTitle, 5, MessageBoxIcon.Info);
        RefreshList();
    }

    private void btnNew_Click(object sender, RoutedEventArgs e)
    {
        Edit(new AddTodoWindow((DateTime?)null));
    }

    private void Row_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        if (((DataGridRow)sender).Item is TodoItem item)
        {
            Edit(new AddTodoWindow(item));
        }
    }

    /// <summary>
    /// async void because it is started from event handlers; nothing waits for it to finish.
    /// </summary>
    private async void Edit(AddTodoWindow window)
    {
        window.Owner = this;
        if (window.ShowDialog() != true)
        {
            return;
        }
        // The item is stored and shown before scheduling, so it is kept even when scheduling
        // refuses it.
        Todos.Upsert(window.TodoItem);
        RefreshList();
        // A false result means the item's schedule was not accepted; the user then sees the
        // InvalidCron warning.
        if (!await TodoScheduler.ScheduleAsync(window.TodoItem))
        {
            Notice.Show(Properties.Resources.InvalidCron, Properties.Resources.Hint, 3, MessageBoxIcon.Warning);
        }
    }
}
