/*
 * Three modes, each member carrying a Description attribute with its display label.
 */
using System.ComponentModel;

namespace Valnotec.HoReCa.Core
{
    public enum ObfuscationMode
    {
        [Description("Nessuno")]
        None,
        [Description("Solo non Symerex")]
        NotProducer,
        [Description("Tutti")]
        All
    }
}
