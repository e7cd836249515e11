// Stand-in for the host's FastData library: its in-memory result table and the reader that
// fills one.
using System;
using System.Data;

namespace Quest.FastData
{
    public class FastTable : DataTable
    {
    }

    public class FastReadOptions
    {
    }

    public class SystemDatatypeConversion
    {
        public FastTable CreateTable(IDataReader reader, FastReadOptions options)
        {
            throw new NotImplementedException();
        }
    }
}
