using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace IxroVio
{
    public class NodeDataValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class dxlfiledataobject
    {
        public List<NodeDataValue> dxldata { get; set; }
    }

    /// <summary>
    /// Reads the lines of a DXL export: each &lt;item name='X'&gt; element gives one pair, its name
    /// and all the text inside it, in document order. Text that is not well-formed DXL gives null.
    /// </summary>
    public class DXLReader
    {
        public dxlfiledataobject dxlfilereader(string[] dxlLines)
        {
            dxlfiledataobject data = new dxlfiledataobject();
            data.dxldata = new List<NodeDataValue>();
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            try
            {
                using (XmlReader reader = XmlReader.Create(new StringReader(string.Join("\n", dxlLines)), settings))
                {
                    reader.MoveToContent();
                    while (!reader.EOF)
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "item")
                        {
                            XElement item = (XElement)XNode.ReadFrom(reader);
                            data.dxldata.Add(new NodeDataValue { Key = (string)item.Attribute("name"), Value = item.Value });
                        }
                        else
                        {
                            reader.Read();
                        }
                    }
                }
            }
            catch (XmlException)
            {
                return null;
            }
            return data;
        }
    }
}
