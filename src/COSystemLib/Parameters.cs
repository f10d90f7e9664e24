/*
 * Collects the @-named values that are bound as command parameters and the raw condition text that
 * BusinessBase appends to its WHERE clause.
 */
using System.Collections.Generic;

namespace COSystemLib
{
    /// <summary>
    /// 字段值与条件的集合
    /// </summary>
    public class Parameters
    {
        public List<KeyValuePair<string, object>> Values { get; } = new List<KeyValuePair<string, object>>();

        public List<string> Conditions { get; } = new List<string>();

        /// <summary>
        /// 添加字段值，名称为 @字段名
        /// </summary>
        public void addParameter(string name, object value)
        {
            Values.Add(new KeyValuePair<string, object>(name, value));
        }

        /// <summary>
        /// 添加条件，如 ("AND", "ID=5")
        /// </summary>
        public void addConditions(string relation, string condition)
        {
            // Condition text goes into the SQL exactly as written, so any quotes in a value must
            // be doubled by the caller, as WorkFlow.delete does.
            Conditions.Add(relation + " " + condition);
        }

        public void clear()
        {
            Values.Clear();
            Conditions.Clear();
        }
    }
}
