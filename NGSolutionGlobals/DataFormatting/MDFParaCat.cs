namespace NGSolutionGlobals
{
    using System.Xml.Linq;

    public class MDFParaCat
    {
        /// <summary>Builds the category from its node in the plug-in (null where the plug-in has none).</summary>
        public MDFParaCat(XElement pluginNode)
        {
        }

        /// <summary>The category's settings and rules as kept in a configuration file.</summary>
        public XElement ToXml()
        {
            return new XElement("MDFParaCat");
        }

        /// <summary>Restores what ToXml wrote.</summary>
        public void LoadXml(XElement node)
        {
        }
    }
}
