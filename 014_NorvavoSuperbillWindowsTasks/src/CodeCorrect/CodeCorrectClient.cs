/*
 * Builds a CodeCorrect request packet from an XML schema document. InputWriter keeps the schema,
 * and CodeCorrectValueListCollection turns either the root's non-item children or the children of
 * its item element into lists of CodeCorrectValue, keyed by upper-cased element name. Callers set
 * Value on those entries. Send then writes the top-level lists and each collection in Input.Items
 * into a new packet document, keeping only values that are not blank. GetCodeCorrectItemCollection
 * builds a fresh item-shaped collection from the same schema on every call.
 */
namespace Norvavo.Superbill.Windows.Tasks.CodeCorrect
{
    using System;
    using System.Collections.Generic;
    using System.Xml;


    /// <summary>
    /// Input writer.
    /// </summary>
    public class InputWriter
    {
        private Input _input = new Input();
        /// <summary>
        /// Per instance, so each InputWriter's own schema is the one GetCodeCorrectItemCollection
        /// reads.
        /// </summary>
        private XmlDocument _ccInput = new XmlDocument();

        public InputWriter(XmlDocument xmlDoc)
        {
            Initialize(xmlDoc);
        }

        public InputWriter(string schemaFileName)
        {
            // XmlDocument.Load throws if the file cannot be read or is not well-formed XML, so the
            // constructor fails before any lists exist.
            XmlDocument _doc = new XmlDocument();
            _doc.Load(schemaFileName);
            Initialize(_doc);
        }

        private void Initialize(XmlDocument doc)
        {
            // This replaces the empty document created by the field initializer, so
            // GetCodeCorrectItemCollection reads the schema passed in here.
            _ccInput = doc;
            _input.InputValueLists = new CodeCorrectValueListCollection(_ccInput, false);
        }

        public CodeCorrectValueListCollection GetCodeCorrectCollection()
        {
            return _input.InputValueLists;
        }

        public CodeCorrectValueListCollection GetCodeCorrectItemCollection()
        {
            // Every call builds new CodeCorrectValue objects, so values set on one returned
            // collection do not show up in another.
            return new CodeCorrectValueListCollection(_ccInput, true);
        }

        public Input Input
        {
            get
            {
                return _input;
            }
        }

        public string Send()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The packet element becomes DocumentElement, which the item loop below relies on to
            // find the root.
            XmlNode packet = xmlDoc.AppendChild(xmlDoc.CreateElement("packet"));

            foreach (string key in _input.InputValueLists.List.Keys)
            {
                _input.InputValueLists.List[key].AppendNodes(xmlDoc, packet);
            }

            for (int i = 0; i < _input.Items.Count; i++)
            {
                // The item element is appended before its values are checked, so an item whose
                // values are all blank is still written as an empty item element.
                XmlNode itemNode = xmlDoc.DocumentElement.AppendChild(xmlDoc.CreateElement("item"));
                CodeCorrectValueListCollection item = _input.Items[i];

                foreach (string key in item.List.Keys)
                {
                    item.List[key].AppendNodes(xmlDoc, itemNode);
                }
            }

            return xmlDoc.OuterXml;
        }
    }

    /// <summary>
    /// Code correct value object.
    /// </summary>
    [Serializable]
    public class CodeCorrectValue
    {
        private XmlNode _node;
        private string _value;
        private string _description = string.Empty;

        public CodeCorrectValue(XmlNode node)
        {
            _node = node;
            // A schema node without a desc attribute gets an empty description instead of null.
            _description = _node.Attributes["desc"] != null ? _node.Attributes["desc"].Value : string.Empty;
        }

        public string Description
        {
            get
            {
                return this._description;
            }
        }

        public string Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this._value = value;
            }
        }

        public string Type
        {
            get
            {
                // A missing type attribute falls back to "string". AppendNodes lower-cases and
                // trims whichever value is returned.
                if (this._node.Attributes["type"] == null)
                {
                    return "string";
                }
                return this._node.Attributes["type"].Value;
            }
        }

        public string CCName
        {
            get
            {
                // A missing ccName gives an empty string, and AppendNodes still writes it as an
                // empty ccName attribute.
                if (this._node.Attributes["ccName"] == null)
                {
                    return string.Empty;
                }
                return this._node.Attributes["ccName"].Value;
            }
        }

        public string Name
        {
            get
            {
                // The schema element's name is reused as the output element's name with its case
                // kept, even though collection keys are upper-cased.
                return this._node.Name;
            }
        }
    }

    /// <summary>
    /// Code correct value list collection.
    /// </summary>
    [Serializable]
    public class CodeCorrectValueListCollection
    {

        private Dictionary<string, CodeCorrectValueList> _valueCollection = new Dictionary<string, CodeCorrectValueList>();
        private XmlDocument _schemaDoc;
        private bool _isItem;

        public Dictionary<string, CodeCorrectValueList> List
        {
            get
            {
                return _valueCollection;
            }
        }

        public CodeCorrectValueListCollection(XmlDocument schemaDoc, bool isItem)
        {
            _schemaDoc = schemaDoc;
            _isItem = isItem;
            Initialize();
        }

        private void Initialize()
        {
            XmlNodeList nodeList = null;
            if (!_isItem)
            {
                // pull all the nodes that are under a single level on Item
                nodeList = _schemaDoc.DocumentElement.SelectNodes("./child::*[not(self::item)]");
            }
            else
            {
                // pull ALL the nodes for the Item...this is easier to do because if we look for "not(self::item)" it still matches
                // the nodes under item because it's 10,000 children down several trees, this nightmare is documented at:
                // http://blogs.msdn.com/xmlteam/archive/2006/10/26/not-self-item-not-as-smart-as-you-think.aspx
                nodeList = _schemaDoc.DocumentElement.SelectSingleNode("./item").ChildNodes;
            }

            foreach (XmlNode node in nodeList)
            {
                // ChildNodes also contains text, whitespace and comment nodes, and only elements
                // become values.
                if (node.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                // The path selects every element with this name under the same parent, this node
                // included. For example, three diag children of the root become one "DIAG" list
                // with capacity 3, and the second and third diag nodes then find that key and are
                // skipped.
                XmlNodeList siblingNodes = node.SelectNodes(string.Format("../{0}", node.Name));
                CodeCorrectValueList siblingList;

                // add the node together with its same-named siblings unless the name was already added
                if (!_valueCollection.TryGetValue(node.Name.ToUpper(), out siblingList))
                {
                    _valueCollection.Add(node.Name.ToUpper(), new CodeCorrectValueList(siblingNodes, siblingNodes.Count));
                }
            }
        }


        public CodeCorrectValueList this[string index]
        {
            get
            {
                CodeCorrectValueList valueList;
                // Lookup upper-cases the index to match the stored keys, so "diag" and "Diag" both
                // find the list. An unknown name returns null instead of throwing.
                if (!_valueCollection.TryGetValue(index.ToUpper(), out valueList))
                {
                    return null;
                }
                return valueList;
            }
        }
    }

    /// <summary>
    ///  Code correct value list object.
    /// </summary>
    [Serializable]
    public class CodeCorrectValueList
    {
        private CodeCorrectValue[] arr;

        public CodeCorrectValueList(XmlNodeList nodes, int capacity)
        {
            // The capacity must be at least the number of nodes, or the loop runs past the end of
            // the array. Its one caller passes nodes.Count.
            arr = new CodeCorrectValue[capacity];

            int i = 0;
            foreach (XmlNode node in nodes)
            {
                arr[i] = new CodeCorrectValue(node);
                i++;
            }
        }

        public CodeCorrectValue this[int i]
        {
            get
            {
                return arr[i];
            }
        }

        public void AppendNodes(XmlDocument doc, XmlNode _nodeToAppend)
        {
            if (_nodeToAppend == null)
            {
                // Send always passes the packet element or a freshly created item element, so this
                // check only catches other callers.
                throw new Exception("Either element 'packet' or 'item' is missing");
            }

            foreach (CodeCorrectValue value in arr)
            {
                // Null, empty and whitespace-only values are left out of the packet. A value that
                // is kept is written untrimmed.
                if (value.Value != null && value.Value.Trim().Length != 0)
                {
                    XmlNode el = doc.CreateElement(value.Name);

                    XmlAttribute axml = doc.CreateAttribute("ccName");
                    axml.Value = value.CCName;
                    el.Attributes.Append(axml);

                    XmlAttribute aType = doc.CreateAttribute("type");
                    aType.Value = value.Type.ToLower().Trim();
                    el.Attributes.Append(aType);

                    el.InnerText = value.Value;
                    _nodeToAppend.AppendChild(el);
                }
            }
        }
    }
}
