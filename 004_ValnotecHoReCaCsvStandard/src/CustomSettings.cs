/*
 * Holds optional field-title lists, stored as XML via XmlSerializer in CsvStandardConnector.config
 * in the assembly's folder. LoadFromFile returns null when that file is absent, and SaveToFile
 * rewrites it from this instance.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Valnotec.HoReCa.CsvStandard
{
    [XmlRoot("customSettings", Namespace = "http://horeca.ebsinformatica.it")]
    public class CustomSettings
    {
        /// <summary>
        /// XmlElement on an array makes each entry a repeated element with fieldName and
        /// description attributes, with no wrapper element around them.
        /// </summary>
        [XmlElement("fieldsStoreFormat")]
        public FieldTitle[] FieldsStoreFormat;

        [XmlElement("fieldsCategoriaProdotto")]
        public FieldTitle[] FieldsCategoriaProdotto;

        [XmlElement("fieldsDescrizioneCategoriaProdotto")]
        public FieldTitle[] FieldsDescrizioneCategoriaProdotto;

        [XmlElement("fieldsCodiceBrand")]
        public FieldTitle[] FieldsCodiceBrand;

        [XmlElement("fieldsDescrizioneBrand")]
        public FieldTitle[] FieldsDescrizioneBrand;

        public class FieldTitle
        {
            [XmlAttribute("fieldName")]
            public string Field;

            [XmlAttribute("description")]
            public string Description;
        }

        #region Serialization
        private const string FILE_NAME = "CsvStandardConnector.config";
        private static string FilePath => Path.Combine(Program.ApplicationFolder, FILE_NAME);

        internal void SaveToFile()
        {
            string path = FilePath;
            // File.OpenWrite does not truncate, so the file is deleted first; otherwise a shorter
            // document would leave old bytes at its end.
            if (File.Exists(path))
                File.Delete(path);

            using (var stream = File.OpenWrite(path))
            {
                new XmlSerializer(typeof(CustomSettings)).Serialize(stream, this);
                stream.Flush();
            }
        }

        internal static CustomSettings LoadFromFile()
        {
            string path = FilePath;

            if (!File.Exists(path))
                return null;

            using (var stream = File.OpenRead(path))
            using (var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                return (CustomSettings)new XmlSerializer(typeof(CustomSettings)).Deserialize(reader);
        }
        #endregion
    }
}
