/*
 * A List that controls its own XML form: each element is written as an item element holding that
 * element's XmlSerializer output, under a list root. ReadXml and WriteXml serve XmlSerializer,
 * while SaveToFile and LoadFromFile read and write the same layout directly to a file. Reading
 * appends to whatever the list already contains.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Класс для сериализации любого списка в xml-формат при сохранении результатов проверок и при проведении проверок
    /// </summary>
    [XmlRoot("list")]
    public class SerializableList<TValue> : List<TValue>, IXmlSerializable
    {

        public XmlSchema GetSchema()
        {
            // Returning null is the usual answer for IXmlSerializable, and no schema is needed
            // here.
            return null;
        }

        /// <summary>
        /// Метод вызывается механизмом при десериализации обьекта класса из файла
        /// </summary>
        /// <param name="reader"></param>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlSerializer itemSerializer = new XmlSerializer(typeof(TValue));

            // The empty flag must be read before Read moves past the wrapper's start tag. An empty
            // wrapper has no end tag to consume, so the method returns at once.
            bool wasEmpty = reader.IsEmptyElement;
            reader.Read();

            if (wasEmpty)
                return;

            // Each pass consumes one item wrapper around a serialized element. MoveToContent then
            // skips whitespace, so the loop test sees the next item or the wrapper's end tag.
            while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                TValue item = (TValue)itemSerializer.Deserialize(reader);
                base.Add(item);
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Метод вызывается механизмом при сериализации обьекта класса в файл
        /// </summary>
        /// <param name="writer"></param>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer itemSerializer = new XmlSerializer(typeof(TValue));
            // Only the items are written here, because the calling XmlSerializer opens and closes
            // the wrapper element itself.
            foreach (TValue item in this)
            {
                writer.WriteStartElement("item");
                itemSerializer.Serialize(writer, item);
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Сохранить содержимое списка в xml файл
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveToFile(string fileName)
        {
            // Only an empty string is rejected here. Any other failure, including one from
            // creating the file, is rethrown wrapped with the file name.
            if (fileName == "")
                throw new Exception("Не задано название файла, в который необходимо сохранить список");
            try
            {
                XmlSerializer itemSerializer = new XmlSerializer(typeof(TValue));
                using XmlWriter writer = XmlWriter.Create(fileName);
                writer.WriteStartDocument();
                writer.WriteStartElement("list");
                foreach (TValue item in this)
                {
                    writer.WriteStartElement("item");
                    itemSerializer.Serialize(writer, item);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();

            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка сохранения списка проверки в файл \"" + fileName + "\"", ex);
            }
        }


        /// <summary>
        /// Загрузить содержимое списка из xml файла
        /// </summary>
        /// <param name="fileName"></param>
        public void LoadFromFile(string fileName)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open))
            {
                XmlSerializer itemSerializer = new XmlSerializer(typeof(TValue));
                XmlReader reader = XmlReader.Create(fs);
                reader.MoveToContent();
                // A root other than list, or an empty list element, loads nothing and raises no
                // error. Unlike in SaveToFile, failures here are not wrapped.
                if (reader.Name == "list")
                {
                    if (!reader.IsEmptyElement)
                    {
                        reader.ReadStartElement("list");
                        while (reader.MoveToContent() != System.Xml.XmlNodeType.EndElement)
                        {
                            reader.MoveToContent();
                            reader.ReadStartElement("item");
                            TValue item = (TValue)itemSerializer.Deserialize(reader);
                            reader.ReadEndElement();
                            base.Add(item);
                        }
                        reader.ReadEndElement();
                    }
                }
                reader.Close();

            }


        }
    }
}
