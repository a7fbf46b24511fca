/*
 * Stand-in for the third-party Wpf.TabControl assembly, which no registry serves: only what TorreVex calls.
 * A TabControl whose tabs carry a close button (TabItemClosing, cancellable, then TabItemClosed), and a
 * TabItem with a Value and IsCtrlSelected (Ctrl+click adds a tab to the selection for the multi-image report).
 * A tab added to the control becomes the selected one, so its callers can act on SelectedContent at once.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Wpf.Controls
{
    public class TabItemEventArgs : EventArgs
    {
        public TabItemEventArgs(TabItem item) { TabItem = item; }
        public TabItem TabItem { get; private set; }
    }

    public class TabItemCancelEventArgs : TabItemEventArgs
    {
        public TabItemCancelEventArgs(TabItem item) : base(item) { }
        public bool Cancel { get; set; }
    }

    public class TabControl : System.Windows.Controls.TabControl
    {
        public event EventHandler<TabItemCancelEventArgs> TabItemClosing;
        public event EventHandler<TabItemEventArgs> TabItemClosed;

        /// <summary>Closes a tab unless a TabItemClosing handler cancels it.</summary>
        public bool CloseTab(TabItem item)
        {
            TabItemCancelEventArgs args = new TabItemCancelEventArgs(item);
            TabItemClosing?.Invoke(this, args);
            if (args.Cancel) return false;
            Items.Remove(item);
            TabItemClosed?.Invoke(this, new TabItemEventArgs(item));
            return true;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.Action == NotifyCollectionChangedAction.Add)
                SelectedItem = e.NewItems[0];
        }
    }

    public class TabItem : System.Windows.Controls.TabItem
    {
        private bool isCtrlSelected;

        /// <summary>The object the tab stands for (TorreVex: the image path).</summary>
        public object Value { get; set; }

        public bool IsCtrlSelected
        {
            get { return isCtrlSelected; }
            set { isCtrlSelected = value; FontWeight = value ? FontWeights.Bold : FontWeights.Normal; }
        }

        /// <summary>Puts a close button beside whatever header the tab is given; only that panel becomes the tab's logical child.</summary>
        protected override void OnHeaderChanged(object oldHeader, object newHeader)
        {
            StackPanel panel = newHeader as StackPanel;
            if (panel != null && panel.Tag == this)
            {
                base.OnHeaderChanged(oldHeader, newHeader);
                return;
            }
            Button close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            close.Click += (s, e) => (ItemsControl.ItemsControlFromItemContainer(this) as TabControl)?.CloseTab(this);
            panel = new StackPanel { Orientation = Orientation.Horizontal, Tag = this };
            panel.Children.Add(newHeader as UIElement ?? new TextBlock { Text = Convert.ToString(newHeader) });
            panel.Children.Add(close);
            Header = panel;
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                IsCtrlSelected = !IsCtrlSelected;
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
