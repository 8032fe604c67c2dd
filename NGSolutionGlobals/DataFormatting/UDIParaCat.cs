namespace NGSolutionGlobals
{
    using System.Xml.Linq;

    public class UDIParaCat
    {
        /// <summary>Builds the category from its node in the plug-in (null where the plug-in has none).</summary>
        public UDIParaCat(XElement pluginNode)
        {
        }

        /// <summary>The category's settings and rules as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            return new XElement("UDIParaCat");
        }

        /// <summary>Restores what ToXml wrote.</summary>
        public void LoadXml(XElement node)
        {
        }
    }
}
