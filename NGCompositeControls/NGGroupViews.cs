using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using NGSolutionGlobals;

namespace NGCompositeControls
{
    /// <summary>
    /// A list of parameter groups (entries bold with " *" when a parameter in them is not at its
    /// default) and the controls of the selected group. NGDOMParser fills it with AddItem.
    /// </summary>
    public class NGGroupSelector : UserControl
    {
        private readonly Selector _List;
        private readonly ScrollViewer _Detail = new ScrollViewer { Margin = new Thickness(10, 4, 0, 0), VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        private readonly List<ParameterGroup> _Groups = new List<ParameterGroup>();
        private readonly List<UIElement> _Contents = new List<UIElement>();
        private bool _PreferredSymbolChanged;

        protected NGGroupSelector(Selector list, Dock listSide)
        {
            _List = list;
            _List.SelectionChanged += (s, e) => _Detail.Content = _List.SelectedIndex < 0 ? null : _Contents[_List.SelectedIndex];
            DockPanel.SetDock(_List, listSide);
            DockPanel panel = new DockPanel();
            panel.Children.Add(_List);
            panel.Children.Add(_Detail);
            Content = panel;
        }

        /// <summary>Adds a group and the controls made for it; the first group added is selected.</summary>
        public void AddItem(ParameterGroup group, UIElement content)
        {
            _Groups.Add(group);
            _Contents.Add(content);
            _List.Items.Add(_List is ComboBox ? new ComboBoxItem() : new ListBoxItem());
            ShowMarker(_Groups.Count - 1);
            if (_List.SelectedIndex < 0)
                _List.SelectedIndex = 0;
        }

        /// <summary>Selects the group whose Name or Title is name.</summary>
        public void SetSelection(string name)
        {
            int index = _Groups.FindIndex(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(g.Title, name, StringComparison.OrdinalIgnoreCase));
            if (index >= 0)
                _List.SelectedIndex = index;
        }

        /// <summary>Selects the group subCat and brings the control of parameter id into view.</summary>
        public void SetComboSelection(string subCat, string type, string id)
        {
            SetSelection(subCat);
            UpdateLayout();
            NGParameterControl.BringParameterIntoView(_Detail, id);
        }

        /// <summary>Shows current values in every control and the changed markers of the list.</summary>
        public void RefreshSymbologyComboList()
        {
            for (int i = 0; i < _Groups.Count; i++)
            {
                NGParameterControl.RefreshValues(_Contents[i]);
                ShowMarker(i);
            }
        }

        /// <summary>Marks the group holding the preferred-symbol controls as changed while its settings are not default.</summary>
        public void UpdateDefaultStatusForPreferredSymbol(bool changed, bool nonDefault)
        {
            _PreferredSymbolChanged = changed || nonDefault;
            for (int i = 0; i < _Groups.Count; i++)
                ShowMarker(i);
        }

        private void ShowMarker(int index)
        {
            bool changed = IsChanged(_Groups[index]) || (_PreferredSymbolChanged && NGParameterControl.FindControls<NGParameterControl>(_Contents[index])
                .Any(c => c.UiControlType != null && c.UiControlType.StartsWith("PS-")));
            ContentControl entry = (ContentControl)_List.Items[index];
            entry.Content = _Groups[index].Title + (changed ? " *" : "");
            entry.FontWeight = changed ? FontWeights.Bold : FontWeights.Normal;
        }

        /// <summary>True when a parameter anywhere in the group is not at its default.</summary>
        public static bool IsChanged(ParameterGroup group)
        {
            return group.Items.Any(i => i.Item is Parameter ? !((Parameter)i.Item).IsDefault : i.Item is ParameterGroup && IsChanged((ParameterGroup)i.Item));
        }
    }

    /// <summary>The symbologies screen: a combo box of code types above the selected one's settings.</summary>
    public class NGVisualComboBox : NGGroupSelector
    {
        public NGVisualComboBox() : base(new ComboBox { MinWidth = 220, HorizontalAlignment = HorizontalAlignment.Left }, Dock.Top)
        {
        }
    }

    /// <summary>The general, print-option and dynamic screens: subgroup list on the left, its settings on the right.</summary>
    public class NGMasterDetail : NGGroupSelector
    {
        public NGMasterDetail() : base(new ListBox { MinWidth = 180 }, Dock.Left)
        {
        }
    }
}
