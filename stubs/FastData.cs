// Stand-in for the host's FastData library: its in-memory result table and the reader that
// fills one.
using System.Data;

namespace Quest.FastData
{
    public class FastTable : DataTable
    {
    }

    public class FastReadOptions
    {
    }

    /// <summary>Reads rows, with their columns and key, into a FastTable.</summary>
    public class SystemDatatypeConversion
    {
        public FastTable CreateTable(IDataReader reader, FastReadOptions options)
        {
            var table = new FastTable();
            table.Load(reader);
            return table;
        }
    }
}
