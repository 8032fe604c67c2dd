using System.Windows;
using NGSolutionGlobals;

namespace NGConfigTabContent
{
    /// <summary>
    /// One row of the search list: the row's own editing control and where its parameter lives.
    /// </summary>
    public class ConfigSearchItem
    {
        public ConfigSearchItem(UIElement element, string elementID, string elementName, GlobalEnumerations.ConfigurationGenericActions screen,
            string mainCategory, object dataObject, string elementType, string subCategory)
        {
            Element = element;
            ElementID = elementID;
            ElementName = elementName;
            ElementNameSort = elementName;
            Screen = screen;
            MainCategory = mainCategory;
            ElementType = elementType;
            SubCategory = subCategory;
        }

        public UIElement Element { get; private set; }
        public string ElementID { get; private set; }
        /// <summary>The text the search matches; the "no item" placeholder takes the search text.</summary>
        public string ElementName { get; set; }
        public string ElementNameSort { get; private set; }
        public GlobalEnumerations.ConfigurationGenericActions Screen { get; private set; }
        public string MainCategory { get; private set; }
        public string SubCategory { get; private set; }
        public string ElementType { get; private set; }
    }
}
