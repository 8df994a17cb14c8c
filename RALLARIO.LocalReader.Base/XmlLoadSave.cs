/*
 * Saving and loading walk the same property list from SerializableProperties. WriteValue and
 * ReadValue recurse through nested XmlLoadSave objects, lists and dictionaries down to leaf
 * values. Leaf values go through ToText and FromText with the invariant culture, so a saved file
 * reads back the same on any machine. Loading fills existing objects and collections in place
 * where the property already holds one, and creates new ones only when it holds null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Xml;

namespace RALLARIO.XmlLoadSave
{
    /// <summary>
    /// Marks a public property that XmlLoadSave writes and reads
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlSerializableAttribute : Attribute
    {
    }

    /// <summary>
    /// Saves and loads the [XmlSerializable] properties of an object. The object is one element
    /// named after its type, with one child element per property:
    /// &lt;APSLANW&gt;&lt;IPAddress&gt;127.0.0.1&lt;/IPAddress&gt;&lt;Filter&gt;&lt;ProxFilter&gt;...&lt;/ProxFilter&gt;&lt;/Filter&gt;&lt;/APSLANW&gt;
    /// Lists and dictionaries hold one Item element per entry (a dictionary's with a Key
    /// attribute); a nested XmlLoadSave object is its own element inside the property's.
    /// </summary>
    public class XmlLoadSave
    {
        /// <summary>
        /// Creates the element of this object in the given document (not appended)
        /// </summary>
        public XmlElement SaveToXml(XmlDocument document)
        {
            XmlElement element = document.CreateElement(GetType().Name);
            foreach (PropertyInfo property in SerializableProperties())
            {
                XmlElement propertyElement = document.CreateElement(property.Name);
                // A null value leaves the element empty. On load, a string property then becomes
                // "", while an int property makes FromText throw a FormatException.
                WriteValue(document, propertyElement, property.GetValue(this, null));
                element.AppendChild(propertyElement);
            }
            return element;
        }

        /// <summary>
        /// Loads the properties found under the given element; missing ones keep their values
        /// </summary>
        public void LoadFromXml(XmlNode node)
        {
            foreach (PropertyInfo property in SerializableProperties())
            {
                // node[name] returns the first child element with that name.
                XmlNode propertyNode = node[property.Name];
                if (propertyNode == null)
                {
                    continue;
                }
                object current = property.GetValue(this, null);
                if (!property.CanWrite)
                {
                    // A get-only list or dictionary is refilled in place.
                    ReadInto(current, propertyNode);
                }
                else
                {
                    // The current value is passed along so that a nested object or collection is
                    // refilled and set back as the same instance.
                    property.SetValue(this, ReadValue(property.PropertyType, current, propertyNode), null);
                }
            }
        }

        private PropertyInfo[] SerializableProperties()
        {
            // Indexers are excluded because GetValue(this, null) cannot read them.
            return Array.FindAll(GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance),
                p => p.IsDefined(typeof(XmlSerializableAttribute), true) && p.GetIndexParameters().Length == 0);
        }

        private static void WriteValue(XmlDocument document, XmlElement element, object value)
        {
            if (value == null)
            {
                return;
            }
            if (value is XmlLoadSave)
            {
                element.AppendChild(((XmlLoadSave)value).SaveToXml(document));
            }
            else if (value is IDictionary)
            {
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    XmlElement item = document.CreateElement("Item");
                    item.SetAttribute("Key", ToText(entry.Key));
                    WriteValue(document, item, entry.Value);
                    element.AppendChild(item);
                }
            }
            else if (value is IList)
            {
                foreach (object entry in (IList)value)
                {
                    XmlElement item = document.CreateElement("Item");
                    WriteValue(document, item, entry);
                    element.AppendChild(item);
                }
            }
            else
            {
                // With the invariant culture, 1.5 is written as "1.5" even where the local culture
                // uses a decimal comma.
                element.InnerText = ToText(value);
            }
        }

        private static object ReadValue(Type type, object current, XmlNode node)
        {
            if (typeof(XmlLoadSave).IsAssignableFrom(type))
            {
                // A new instance needs a public parameterless constructor. Only the first child
                // element is read, and its name is not checked against the type.
                XmlLoadSave target = current as XmlLoadSave ?? (XmlLoadSave)Activator.CreateInstance(type);
                XmlNode child = FirstElement(node);
                if (child != null)
                {
                    target.LoadFromXml(child);
                }
                return target;
            }
            if (typeof(IList).IsAssignableFrom(type) || typeof(IDictionary).IsAssignableFrom(type))
            {
                object target = current ?? Activator.CreateInstance(type);
                ReadInto(target, node);
                return target;
            }
            return FromText(type, node.InnerText);
        }

        private static void ReadInto(object target, XmlNode node)
        {
            if (target is IDictionary)
            {
                IDictionary dictionary = (IDictionary)target;
                // The key and value types come from the runtime type's generic arguments, for
                // example CardTypes and ProxFilter for Dictionary<CardTypes, ProxFilter>.
                Type[] types = target.GetType().GetGenericArguments();
                // Clearing first makes loading replace the entries instead of merging them, so an
                // empty property element leaves an empty dictionary.
                dictionary.Clear();
                foreach (XmlNode item in node.SelectNodes("Item"))
                {
                    object key = FromText(types[0], item.Attributes["Key"].Value);
                    // Each value is read as a new object. An Item whose key repeats overwrites the
                    // earlier one, so the last one wins.
                    dictionary[key] = ReadValue(types[1], null, item);
                }
            }
            else if (target is IList)
            {
                IList list = (IList)target;
                Type itemType = target.GetType().GetGenericArguments()[0];
                // Like the dictionary, the list is emptied and rebuilt from the Item elements in
                // document order.
                list.Clear();
                foreach (XmlNode item in node.SelectNodes("Item"))
                {
                    list.Add(ReadValue(itemType, null, item));
                }
            }
        }

        private static XmlNode FirstElement(XmlNode node)
        {
            foreach (XmlNode child in node.ChildNodes)
            {
                // Whitespace, text and comment nodes are skipped, so indented XML loads the same.
                if (child.NodeType == XmlNodeType.Element)
                {
                    return child;
                }
            }
            return null;
        }

        private static string ToText(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object FromText(Type type, string text)
        {
            if (type == typeof(IPAddress))
            {
                // IPAddress does not implement IConvertible, so Convert.ChangeType cannot produce
                // it.
                return IPAddress.Parse(text);
            }
            if (type.IsEnum)
            {
                // This parses the name that ToText wrote, such as "Mifare", back to the enum
                // value.
                return Enum.Parse(type, text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
