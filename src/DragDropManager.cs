using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// Drag and drop of parsing fields. A list marked IsDragSource gives copies of its fields to
    /// a list marked IsDropTarget; dragging a row inside a drop target moves it. Pressing a row
    /// records it in CurrentList.
    /// </summary>
    public static class DragDropManager
    {
        /// <summary>Same limit as a double-click add in DLParsingControl.</summary>
        private const int MaxDLOutputFields = 51;

        public delegate void ShowNoInputDragDelegate(int sourceListHashCode);

        /// <summary>A drag was started on a field that cannot be added (no memory left for it).</summary>
        public static event ShowNoInputDragDelegate ShowNoInputDrag;

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached("IsDragSource", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false, OnRoleChanged));
        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached("IsDropTarget", typeof(bool), typeof(DragDropManager), new PropertyMetadata(false, OnRoleChanged));

        private static object _PressedItem;
        private static Point _PressedAt;

        public static bool GetIsDragSource(DependencyObject obj) { return (bool)obj.GetValue(IsDragSourceProperty); }
        public static void SetIsDragSource(DependencyObject obj, bool value) { obj.SetValue(IsDragSourceProperty, value); }
        public static bool GetIsDropTarget(DependencyObject obj) { return (bool)obj.GetValue(IsDropTargetProperty); }
        public static void SetIsDropTarget(DependencyObject obj, bool value) { obj.SetValue(IsDropTargetProperty, value); }

        private static void OnRoleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ItemsControl list = d as ItemsControl;
            if (list == null || !(bool)e.NewValue)
                return;
            list.PreviewMouseLeftButtonDown += OnPress;
            list.PreviewMouseMove += OnMove;
            if (e.Property == IsDropTargetProperty)
            {
                list.AllowDrop = true;
                list.Drop += OnDrop;
            }
        }

        /// <summary>The field of the row under the mouse (the first field DataContext up the visual tree), or null.</summary>
        private static object FieldAt(object originalSource)
        {
            for (DependencyObject node = originalSource as Visual; node != null; node = VisualTreeHelper.GetParent(node))
            {
                FrameworkElement element = node as FrameworkElement;
                object item = element == null ? null : element.DataContext;
                if (item is DLParsingField || item is UDIParsingField)
                    return item;
            }
            return null;
        }

        private static void OnPress(object sender, MouseButtonEventArgs e)
        {
            ItemsControl list = (ItemsControl)sender;
            _PressedItem = FieldAt(e.OriginalSource);
            _PressedAt = e.GetPosition(list);
            if (_PressedItem == null)
                return;
            CurrentList.SelectedItem = _PressedItem;
            CurrentList.SelectedListIndex = GetIsDropTarget(list) ? list.Items.IndexOf(_PressedItem) : -1;
        }

        private static void OnMove(object sender, MouseEventArgs e)
        {
            ItemsControl list = (ItemsControl)sender;
            Vector moved = e.GetPosition(list) - _PressedAt;
            if (_PressedItem == null || e.LeftButton != MouseButtonState.Pressed
                || (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
                return;
            object item = _PressedItem;
            _PressedItem = null;
            bool inOutput = GetIsDropTarget(list);
            if (!inOutput && !IsEnabledField(item))
            {
                if (ShowNoInputDrag != null)
                    ShowNoInputDrag(list.GetHashCode());
                return;
            }
            DataObject data = new DataObject(typeof(object), item);
            data.SetData(typeof(ItemsControl), list);
            DragDrop.DoDragDrop(list, data, inOutput ? DragDropEffects.Move : DragDropEffects.Copy);
        }

        private static bool IsEnabledField(object item)
        {
            DLParsingField dl = item as DLParsingField;
            return dl != null ? dl.IsFieldEnabled : ((UDIParsingField)item).IsFieldEnabled;
        }

        /// <summary>
        /// Drops before the row under the mouse, or at the end. A row of this list is moved
        /// (a UDI field is marked Move first, so the organizer checks the layout only once it is
        /// back in); a field from a source list is added as a copy.
        /// </summary>
        private static void OnDrop(object sender, DragEventArgs e)
        {
            ItemsControl list = (ItemsControl)sender;
            IList items = list.ItemsSource as IList;
            object item = e.Data.GetData(typeof(object));
            if (items == null || item == null)
                return;
            object over = FieldAt(e.OriginalSource);
            int index = over != null && items.Contains(over) ? items.IndexOf(over) : items.Count;
            UDIParsingField udi = item as UDIParsingField;
            if (e.Data.GetData(typeof(ItemsControl)) == list)
            {
                int from = items.IndexOf(item);
                if (from < 0 || from == index)
                    return;
                if (udi != null)
                    udi.Action = GlobalEnumerations.FieldAction.Move;
                items.RemoveAt(from);
                index = Math.Min(index, items.Count);
            }
            else if (udi != null)
            {
                item = udi.ShallowCopy();
                ((UDIParsingField)item).Action = GlobalEnumerations.FieldAction.Add;
            }
            else if (items.Count >= MaxDLOutputFields)
                return;
            else
                item = ((DLParsingField)item).ShallowCopy();
            items.Insert(index, item);
            CurrentList.SelectedItem = item;
            CurrentList.SelectedListIndex = items.IndexOf(item);
            e.Handled = true;
        }
    }
}
