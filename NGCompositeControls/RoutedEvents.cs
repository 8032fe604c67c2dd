/*
 * Declares the payload classes and registered routed events through which the program's controls
 * report edits, menu actions and dialog results to their ancestors. Most payload classes are plain
 * bags of settable properties derived from RoutedEventArgs. NGDialogsRoutedEventSource is the
 * exception: it is fixed at construction and travels inside NGDialogsRoutedEventArgs. Each static
 * class registers bubbling events typed as RoutedEventHandler, so handlers receive the base args
 * and must cast them to the payload class the raiser used.
 */
using System.Windows;

// The routed-event types that the tab names. They live in namespace NGSolutionGlobals (as the
// code uses them) but in this WPF assembly, because RoutedEventArgs is WPF.
namespace NGSolutionGlobals
{
    /// <summary>
    /// A parameter control's edit (PrimaryRoutedEvent), a data-formatting change (ModifyDataRoutedEvent)
    /// or a rule card's command (ControlHash + EnumeratedValue).
    /// </summary>
    public class NGDynamicRoutedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Leaves RoutedEvent unset, so it has to be assigned before the args are raised; WPF
        /// rejects raising args that have no routed event.
        /// </summary>
        public NGDynamicRoutedEventArgs() { }
        public NGDynamicRoutedEventArgs(RoutedEvent routedEvent, object source) : base(routedEvent, source) { }

        /// <summary>
        /// NGParameterControl.RaiseChange fills this and the following string fields. The
        /// dependency, group and error fields come from parameter attributes and are empty when an
        /// attribute is absent.
        /// </summary>
        public string ParamID { get; set; }
        public string NewValue { get; set; }
        public string PreviousValue { get; set; }
        public string UiControlType { get; set; }
        public string UiControlName { get; set; }
        public object EnumeratedValue { get; set; }
        public string DependencyParameter { get; set; }
        public string DependencyParameterVal { get; set; }
        public string ErrorTitle { get; set; }
        public string ErrorText { get; set; }
        public string ParamGroup { get; set; }
        /// <summary>
        /// RaiseChange does not set this, so it stays 0 for parameter edits.
        /// </summary>
        public int ControlHash { get; set; }
    }

    public class NGGlobalActionsRoutedEventArgs : RoutedEventArgs
    {
        public GlobalEnumerations.GlobalActions ConfigMenuAction { get; set; }
        public object DataObject { get; set; }
        public bool Flag { get; set; }
    }

    public static class NGGlobalActionsRoutedEvents
    {
        /// <summary>
        /// Bubbles from the raising element up through its ancestors, so a handler on any container
        /// above the raiser receives it.
        /// </summary>
        public static readonly RoutedEvent NGActionRoutedEvent = EventManager.RegisterRoutedEvent("NGAction", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGGlobalActionsRoutedEvents));
    }

    public class NGConfigChangeItemRoutedEventArgs : RoutedEventArgs
    {
        public GlobalEnumerations.ConfigurationGenericActions ChangeItem { get; set; }
    }

    public class NGConfigChangeItemDynamicRoutedEventArgs : NGConfigChangeItemRoutedEventArgs
    {
        public int MenuHashCode { get; set; }
    }

    public class NGConfigSummaryDynamicRoutedEventArgs : NGConfigChangeItemRoutedEventArgs
    {
        public string MenuName { get; set; }
    }

    public class NGConfigBottomMenuRoutedEventArgs : RoutedEventArgs
    {
        public GlobalEnumerations.ConfigurationBottomMenu ConfigButtonAction { get; set; }
    }

    /// <summary>What a control hosted in a dialog hands back: the dialog kind, the button, and the chosen object.</summary>
    public class NGDialogsRoutedEventSource
    {
        /// <summary>
        /// The properties have private setters, so these three values are fixed once the object is
        /// built.
        /// </summary>
        public NGDialogsRoutedEventSource(GlobalEnumerations.LoadDialogType dialogType, GlobalEnumerations.ConfigDialogAction dialogAction, object dataObject)
        {
            DialogType = dialogType;
            DialogAction = dialogAction;
            DataObject = dataObject;
        }

        public GlobalEnumerations.LoadDialogType DialogType { get; private set; }
        public GlobalEnumerations.ConfigDialogAction DialogAction { get; private set; }
        public object DataObject { get; private set; }
    }

    public class NGDialogsRoutedEventArgs : RoutedEventArgs
    {
        public NGDialogsRoutedEventSource NGDialogReturnObject { get; set; }
    }

    public static class NGDialogsRoutedEvents
    {
        public static readonly RoutedEvent NGDialogsRoutedEvent = EventManager.RegisterRoutedEvent("NGDialogs", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NGDialogsRoutedEvents));
    }
}

namespace NGCompositeControls
{
    /// <summary>
    /// Names registered here must stay distinct for this owner type; registering the same name
    /// twice for one owner throws.
    /// </summary>
    public static class MasterDynamicEvents
    {
        /// <summary>A parameter control's value changed (args: NGDynamicRoutedEventArgs).</summary>
        public static readonly RoutedEvent PrimaryRoutedEvent = EventManager.RegisterRoutedEvent("Primary", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MasterDynamicEvents));
        /// <summary>Something in a data-formatting editor changed.</summary>
        public static readonly RoutedEvent ModifyDataRoutedEvent = EventManager.RegisterRoutedEvent("ModifyData", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MasterDynamicEvents));
    }
}
