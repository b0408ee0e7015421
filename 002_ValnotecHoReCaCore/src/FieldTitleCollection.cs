using System;
using System.Collections.Specialized;

namespace Valnotec.HoReCa.Core
{
    [Serializable]
    public class FieldTitleCollection : NameValueCollection
    {
        /// <summary>
        /// Returns this so calls can be chained. NameValueCollection.Add appends to an existing
        /// name instead of replacing it.
        /// </summary>
        public FieldTitleCollection Add(string fieldName, string title)
        {
            base.Add(fieldName, title);
            return this;
        }
    }
}
