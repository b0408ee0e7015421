/*
 * A name-value collection that carries connector settings, filled by LoadConnectorSettings with
 * the prefix removed. Its typed properties do not read the bag's own entries; each returns the
 * matching global AppSettings value.
 */
using System;
using System.Configuration;
using System.Collections.Specialized;

namespace Valnotec.HoReCa.Core.Configuration
{
    [Serializable]
    public class SettingsBag : NameValueCollection
    {
        public string FieldStoreFormat
        {
            get { return AppSettings.FieldStoreFormat; }
        }

        public string FieldCategoriaProdotto
        {
            get { return AppSettings.FieldCategoriaProdotto; }
        }

        public string FieldDescrizioneCategoriaProdotto
        {
            get { return AppSettings.FieldDescrizioneCategoriaProdotto; }
        }

        public string FieldCodiceBrand
        {
            get { return AppSettings.FieldCodiceBrand; }
        }

        public string FieldDescrizioneBrand
        {
            get { return AppSettings.FieldDescrizioneBrand; }
        }
    }
}
