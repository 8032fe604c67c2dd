using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using NGSolutionGlobals;

namespace NGCompositeControls
{
    /// <summary>The tab of one configured cable: its title, a close button, and the cable's settings.</summary>
    public class NGCableTab : TabItem
    {
        public delegate void CloseCableTabDelegate(int index, string tag);

        public readonly Button CloseButton = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };

        public NGCableTab(ParameterGroup cable)
        {
            Tag = cable.Name;
            StackPanel header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = cable.Title, VerticalAlignment = VerticalAlignment.Center });
            header.Children.Add(CloseButton);
            Header = header;
        }
    }

    /// <summary>
    /// The cable screen. Scanner.ConfiguredCables slots 1-3 hold the configured cables (one tab each),
    /// slot 0 the reboot-default cable; every change is written to the cable parameter ("135") through
    /// MasterDynamicEvents.PrimaryRoutedEvent. NGDOMParser adds each cable with AddCable; a cable that
    /// has no tab can be looked at (and added) through the combo box.
    /// </summary>
    public class NGCableSelector : UserControl
    {
        private const int MaxTabs = 3;
        private readonly ComboBox _Combo = new ComboBox { MinWidth = 220 };
        private readonly Button _Add = new Button { Content = "Add cable", Margin = new Thickness(6, 0, 0, 0), IsEnabled = false };
        private readonly ContentControl _Preview = new ContentControl { Margin = new Thickness(0, 6, 0, 0) };
        private readonly TabControl _Tabs = new TabControl { Margin = new Thickness(0, 6, 0, 0) };
        private readonly List<ParameterGroup> _Cables = new List<ParameterGroup>();
        private readonly Dictionary<string, UIElement> _Contents = new Dictionary<string, UIElement>();
        private Scanner _Scanner;

        public event NGCableTab.CloseCableTabDelegate CloseCableTab;

        public NGCableSelector()
        {
            _Combo.SelectionChanged += (s, e) => ShowPreview();
            _Add.Click += (s, e) => OpenCable(SelectedComboCable());
            StackPanel top = new StackPanel { Orientation = Orientation.Horizontal };
            top.Children.Add(_Combo);
            top.Children.Add(_Add);
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(_Preview, Dock.Top);
            panel.Children.Add(top);
            panel.Children.Add(_Preview);
            panel.Children.Add(_Tabs);
            Content = panel;
        }

        /// <summary>True when the last request to add a tab found all tabs in use.</summary>
        public bool MaxTabsReached { get; private set; }

        public void SetScanner(ref Scanner scanner)
        {
            _Scanner = scanner;
        }

        /// <summary>Adds a cable (a per-cable group of Scanner.CableGroups) with the controls made for its parameters.</summary>
        public void AddCable(ParameterGroup cable, UIElement content)
        {
            _Cables.Add(cable);
            _Contents[cable.Name] = content;
            _Combo.Items.Add(new ComboBoxItem { Content = cable.Title, Tag = cable.Name });
        }

        /// <summary>Rebuilds the tabs from Scanner.ConfiguredCables.</summary>
        public void LoadConfiguredCableSettings()
        {
            string selected = _Tabs.SelectedItem == null ? null : (string)((NGCableTab)_Tabs.SelectedItem).Tag;
            _Preview.Content = null;
            foreach (NGCableTab old in _Tabs.Items)
                ((Panel)old.Content).Children.Clear();
            _Tabs.Items.Clear();
            for (int slot = 1; slot <= MaxTabs; slot++)
            {
                string name = CableIn(slot);
                if (name != "" && _Contents.ContainsKey(name))
                    _Tabs.Items.Add(MakeTab(_Cables.First(c => c.Name == name)));
            }
            foreach (ComboBoxItem item in _Combo.Items)
                item.IsEnabled = FindTab((string)item.Tag) == null;
            ShowPreview();
            _Tabs.SelectedItem = FindTab(selected) ?? (_Tabs.Items.Count > 0 ? _Tabs.Items[0] : null);
        }

        /// <summary>
        /// Shows cable tab (a cable group Name; cable, its parent group, is used when tab is not known). Without
        /// a tab, addTab opens one (MaxTabsReached tells when none is free); otherwise the combo box shows it.
        /// </summary>
        public void ucNGCableCombo_SelectCable(string cable, string tab, bool addTab)
        {
            string name = _Contents.ContainsKey(tab) ? tab : cable;
            // Each request starts afresh: showing a reverted value raises no new edit, so there is no nested request to guard.
            MaxTabsReached = false;
            if (FindTab(name) != null)
                _Tabs.SelectedItem = FindTab(name);
            else if (addTab)
                OpenCable(name);
            else
                _Combo.SelectedItem = _Combo.Items.Cast<ComboBoxItem>().FirstOrDefault(i => (string)i.Tag == name);
        }

        public void BringElementToView(string type, string id)
        {
            NGCableTab tab = _Tabs.Items.Cast<NGCableTab>().FirstOrDefault(t => NGParameterControl.FindControls<NGParameterControl>(_Contents[(string)t.Tag])
                .Any(c => c.CurrentObject != null && c.CurrentObject.ID == id));
            if (tab != null)
                _Tabs.SelectedItem = tab;
            UpdateLayout();
            NGParameterControl.BringParameterIntoView(this, id);
        }

        /// <summary>False: every request starts afresh (see ucNGCableCombo_SelectCable), so none is under way.</summary>
        public bool GetSearchMaxTabStatus()
        {
            return false;
        }

        public void SetSearchMaxTabStatus(bool status)
        {
        }

        /// <summary>A cable that has a tab can no longer be picked in the combo box.</summary>
        public void DisableSelectedCableTabInternal(string tab)
        {
            foreach (ComboBoxItem item in _Combo.Items.Cast<ComboBoxItem>().Where(i => (string)i.Tag == tab))
                item.IsEnabled = false;
        }

        /// <summary>After undo has put back the cable slots, takes the reboot-default cable from slot 0 again.</summary>
        public void SetPreviousRebootDefaultCable()
        {
            _Scanner.RebootDefaultCable = CableIn(0);
        }

        /// <summary>Frees the slot of cable tag, sets the cable's settings back to default and moves the reboot default if it was this cable.</summary>
        public void RemoveCableTab(int index, string tag)
        {
            // The summary moves filled slots up when it shows them, so the slot is found by the cable's name.
            foreach (int slot in Enumerable.Range(1, MaxTabs).Where(s => CableIn(s) == tag).ToList())
                _Scanner.ConfiguredCables[slot] = "";
            _Scanner.SetGroupSettingsToDefault(tag);
            NGParameterControl.RefreshValues(_Contents[tag]);
            if (_Scanner.RebootDefaultCable == tag)
                SetRebootDefault(Enumerable.Range(1, MaxTabs).Select(CableIn).FirstOrDefault(c => c != "") ?? "");
            WriteCableParameter();
        }

        private NGCableTab MakeTab(ParameterGroup cable)
        {
            NGCableTab tab = new NGCableTab(cable);
            RadioButton rebootDefault = new RadioButton { Content = "Set as reboot default", IsChecked = _Scanner.RebootDefaultCable == cable.Name, Margin = new Thickness(0, 4, 0, 6) };
            rebootDefault.Click += (s, e) =>
            {
                SetRebootDefault(cable.Name);
                WriteCableParameter();
            };
            tab.CloseButton.Click += (s, e) =>
            {
                if (CloseCableTab != null)
                    CloseCableTab(_Tabs.Items.IndexOf(tab), cable.Name);
            };
            DockPanel body = new DockPanel();
            DockPanel.SetDock(rebootDefault, Dock.Top);
            body.Children.Add(rebootDefault);
            body.Children.Add(_Contents[cable.Name]);
            tab.Content = body;
            return tab;
        }

        private void OpenCable(string name)
        {
            int slot = Enumerable.Range(1, MaxTabs).FirstOrDefault(s => CableIn(s) == "");
            if (slot == 0)
            {
                MaxTabsReached = true;
                return;
            }
            _Scanner.ConfiguredCables[slot] = name;
            if (_Scanner.RebootDefaultCable == "")
                SetRebootDefault(name);
            _Combo.SelectedIndex = -1;
            WriteCableParameter();
            _Tabs.SelectedItem = FindTab(name);
        }

        private void SetRebootDefault(string name)
        {
            _Scanner.RebootDefaultCable = name;
            _Scanner.ConfiguredCables[0] = name;
        }

        /// <summary>Sends the slots as the cable parameter's value (one cable code byte per slot, "0x00" for none), then redraws.</summary>
        public void WriteCableParameter()
        {
            Parameter cables;
            if (_Scanner.RawParameterDictionary.TryGetValue(Scanner.CableParameter, out cables))
            {
                string value = string.Join(" ", Enumerable.Range(0, Scanner.CableSlotCount).Select(s =>
                {
                    ParameterGroup cable = _Cables.FirstOrDefault(c => c.Name == CableIn(s));
                    return cable != null && cable.Attributes.ContainsKey("code") ? cable.Attributes["code"] : "0x00";
                }));
                RaiseEvent(new NGDynamicRoutedEventArgs(MasterDynamicEvents.PrimaryRoutedEvent, this)
                {
                    ParamID = cables.ID, NewValue = value, PreviousValue = cables.CurrentValue.Value, UiControlType = cables.UiControlType, UiControlName = cables.Title,
                    DependencyParameter = "", DependencyParameterVal = "", ParamGroup = "", ErrorTitle = "", ErrorText = ""
                });
            }
            else
                RaiseEvent(new RoutedEventArgs(MasterDynamicEvents.ModifyDataRoutedEvent, this));
            LoadConfiguredCableSettings();
        }

        private string CableIn(int slot)
        {
            string name;
            return _Scanner.ConfiguredCables.TryGetValue(slot, out name) && name != null ? name.Trim('\0', ' ') : "";
        }

        private NGCableTab FindTab(string name)
        {
            return _Tabs.Items.Cast<NGCableTab>().FirstOrDefault(t => (string)t.Tag == name);
        }

        private string SelectedComboCable()
        {
            ComboBoxItem item = _Combo.SelectedItem as ComboBoxItem;
            return item == null ? null : (string)item.Tag;
        }

        private void ShowPreview()
        {
            string name = SelectedComboCable();
            bool closed = name != null && FindTab(name) == null;
            _Preview.Content = closed ? _Contents[name] : null;
            _Add.IsEnabled = closed;
        }
    }
}
