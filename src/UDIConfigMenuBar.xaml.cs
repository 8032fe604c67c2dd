/*
 * Turns each of four button clicks into a bubbling routed event whose only payload is the menu bar
 * as source. A host subscribes by the static event identifiers through AddHandler, so the menu bar
 * holds no reference to the screen it drives. In the shown code UDIConfigContent listens for all
 * four, opening dialogs or raising its own navigation event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NGConfigTabContent
{
    public partial class UDIConfigMenuBar : UserControl
    {
        public UDIConfigMenuBar()
        {
            InitializeComponent();
        }

        //routed events
        public static readonly RoutedEvent EnableUDIParsingEvent = EventManager.RegisterRoutedEvent("EnableUDIParsing", RoutingStrategy.Bubble,
                                                                                                    typeof(RoutedEventHandler), typeof(UDIConfigMenuBar));
        /// <summary>
        /// The CLR wrapper lets handlers attach directly on the menu bar; ancestors instead
        /// register against the static identifier, since the event bubbles up to them.
        /// </summary>
        public event RoutedEventHandler EnableUDIParsing
        {
            add { AddHandler(EnableUDIParsingEvent, value); }
            remove { RemoveHandler(EnableUDIParsingEvent, value); }
        }

        /// <summary>
        /// Bubble routing carries the event up the visual tree from the menu bar until some handler
        /// marks it handled.
        /// </summary>
        public static readonly RoutedEvent OtherSettingsEvent = EventManager.RegisterRoutedEvent("OtherSettings", RoutingStrategy.Bubble,
                                                                                                    typeof(RoutedEventHandler), typeof(UDIConfigMenuBar));
        public event RoutedEventHandler OtherSettings
        {
            add { AddHandler(OtherSettingsEvent, value); }
            remove { RemoveHandler(OtherSettingsEvent, value); }
        }

        public static readonly RoutedEvent MemViewEvent = EventManager.RegisterRoutedEvent("MemoryView", RoutingStrategy.Bubble,
                                                                                                    typeof(RoutedEventHandler), typeof(UDIConfigMenuBar));
        public event RoutedEventHandler MemoryView
        {
            add { AddHandler(MemViewEvent, value); }
            remove { RemoveHandler(MemViewEvent, value); }
        }

        /// <summary>
        /// The registered name differs from the field name; RegisterRoutedEvent throws if the same
        /// name is registered twice for one owner type, so each of the four names must stay
        /// distinct.
        /// </summary>
        public static readonly RoutedEvent BackEvent = EventManager.RegisterRoutedEvent("BackToPage", RoutingStrategy.Bubble,
                                                                                                    typeof(RoutedEventHandler), typeof(UDIConfigMenuBar));
        public event RoutedEventHandler BackToPage
        {
            add { AddHandler(BackEvent, value); }
            remove { RemoveHandler(BackEvent, value); }
        }

        private void EnableUDIParsing_Click(object sender, RoutedEventArgs e)
        {
            // Passing this as source makes listeners see the menu bar, not the clicked button, as
            // both Source and OriginalSource.
            RoutedEventArgs EnableUDIParsingEventArgs = new RoutedEventArgs(UDIConfigMenuBar.EnableUDIParsingEvent, this);
            this.RaiseEvent(EnableUDIParsingEventArgs);
        }

        private void OtherSettings_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs OtherSettingseventArgs = new RoutedEventArgs(UDIConfigMenuBar.OtherSettingsEvent, this);
            this.RaiseEvent(OtherSettingseventArgs);
        }

        private void btnMemory_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs MemoryeventArgs = new RoutedEventArgs(UDIConfigMenuBar.MemViewEvent, this);
            this.RaiseEvent(MemoryeventArgs);
        }

        /// <summary>
        /// The host answers this with a change-item event carrying the UDI config action.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs BackeventArgs = new RoutedEventArgs(UDIConfigMenuBar.BackEvent, this);
            this.RaiseEvent(BackeventArgs);
        }
    }
}
