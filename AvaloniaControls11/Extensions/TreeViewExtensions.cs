/*
 * Finds the TreeViewItem whose DataContext equals a given item. The public async method waits on a
 * worker thread until the tree has realized containers or five seconds pass. It then runs a
 * depth-first search over the realized containers on the UI thread.
 */
using Avalonia.Controls;
using Avalonia.Controls.Generators;
using Avalonia.Threading;
using System;
using System.Threading.Tasks;

namespace AvaloniaControls11.Extensions
{
    /// <summary>
    /// Extension class for <see cref="TreeView"/> objects.
    /// </summary>
    public static class TreeViewExtensions
    {
        public static async Task<TreeViewItem?> GetTreeViewNode(this TreeView treeView, object item)
        {
            var tokenSource = new System.Threading.CancellationTokenSource();
            var token = tokenSource.Token;
            // The timer cancels the token after five seconds, which ends the wait below even if no
            // containers appear.
            DispatcherTimer.RunOnce(() => tokenSource.Cancel(), TimeSpan.FromSeconds(5));

            return await Task.Run(() =>
            {
                // Polls without pausing; after the timeout the search still runs and returns null
                // when nothing is realized.
                while (CountConatiners(treeView) == 0 && !token.IsCancellationRequested) { }

                return Dispatcher.UIThread.InvokeAsync(() => GetTreeViewNode(treeView, item));
            }, token);
        }

        private static int CountConatiners(ItemsControl container)
        {
            try
            {
                // Any exception while counting is treated as no containers yet.
                return container.GetRealizedContainers().Count();
            }
            catch
            {
                return 0;
            }
        }

        private static TreeViewItem? GetTreeViewNode(ItemsControl container, object item)
        {
            for (int i = 0; i < container.GetRealizedContainers().Count(); i++)
            {
                var treeViewItem = (TreeViewItem?)container.ContainerFromIndex(i);
                if (treeViewItem is not null)
                {
                    if (treeViewItem.DataContext is not null && treeViewItem.DataContext.Equals(item))
                    {
                        return treeViewItem;
                    }

                    // Each node's realized children are searched before its next sibling, so
                    // branches whose containers are not realized are not reached.
                    var childTreeViewItem = GetTreeViewNode(treeViewItem, item);
                    if (childTreeViewItem is not null)
                    {
                        return childTreeViewItem;
                    }
                }
            }

            return null;
        }
    }
}
