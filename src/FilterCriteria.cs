using System;

namespace DBRestore
{
    /// <summary>
    /// WHERE condition of a query
    /// </summary>
    public class FilterCriteria
    {
        public FilterCriteria(string condition)
        {
            Condition = condition;
        }

        public string Condition { get; private set; }
    }
}
