using System;

namespace DBRestore
{
    /// <summary>
    /// Builds the queries that are run on the web database
    /// </summary>
    public class QueryReaderNPOS
    {
        /// <summary>
        /// Builds the SELECT on the web database's DataExchange table
        /// </summary>
        /// <param name="top">TOP clause, such as "TOP 1"; empty for all rows</param>
        /// <param name="columns">Select list; null for all columns</param>
        /// <param name="filterCriteria">WHERE condition; null for none</param>
        /// <param name="sortOrder">ORDER BY columns; null for none</param>
        /// <returns>The query text</returns>
        public string ReadWebDataExchangeQuery(string top, string columns, FilterCriteria filterCriteria, SortOrder sortOrder)
        {
            string _query = "SELECT " + (string.IsNullOrEmpty(top) ? "" : top + " ") + (columns ?? "*") + " FROM DataExchange";

            if (filterCriteria != null && !string.IsNullOrEmpty(filterCriteria.Condition))
                _query += " WHERE " + filterCriteria.Condition;

            if (sortOrder != null && sortOrder.Columns != null && sortOrder.Columns.Length > 0)
                _query += " ORDER BY " + string.Join(", ", sortOrder.Columns);

            return _query;
        }
    }
}
