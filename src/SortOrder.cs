using System;

namespace DBRestore
{
    /// <summary>
    /// ORDER BY columns of a query, each with its direction, such as "DXSendId DESC"
    /// </summary>
    public class SortOrder
    {
        public SortOrder(string[] columns)
        {
            Columns = columns;
        }

        public string[] Columns { get; private set; }
    }
}
