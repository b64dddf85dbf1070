/*
 * Turns a DataTable into model objects by reflection, creating one new T per row. Each non-null
 * column is copied into the public instance property whose name matches the column, ignoring case,
 * or into a field of that name when there is no writable property. ChangeType fits the database
 * value to the member's type, unwrapping Nullable<> first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace DotBBS.Common
{
    /// <summary>
    /// 数据转换类
    /// </summary>
    public class DotConvert
    {
        /// <summary>
        /// DataTable 转为实体列表: 每行一个实体, 列值放入同名(不分大小写)的属性或字段
        /// </summary>
        public static IList<T> DataTableToList<T>(DataTable dt)
        {
            List<T> list = new List<T>();
            // A null table gives an empty list, not null.
            if (dt == null)
            {
                return list;
            }
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
            foreach (DataRow row in dt.Rows)
            {
                // T needs a public parameterless constructor, or this call throws.
                T model = Activator.CreateInstance<T>();
                foreach (DataColumn column in dt.Columns)
                {
                    object value = row[column];
                    if (value == DBNull.Value)
                    {
                        // DBNull columns are skipped, so the member keeps whatever value T's
                        // constructor gave it.
                        continue;
                    }
                    PropertyInfo property = typeof(T).GetProperty(column.ColumnName, flags);
                    if (property != null && property.CanWrite)
                    {
                        property.SetValue(model, ChangeType(value, property.PropertyType), null);
                        continue;
                    }
                    FieldInfo field = typeof(T).GetField(column.ColumnName, flags);
                    if (field != null)
                    {
                        field.SetValue(model, ChangeType(value, field.FieldType));
                    }
                }
                list.Add(model);
            }
            return list;
        }

        private static object ChangeType(object value, Type type)
        {
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            // A value that already has the target type passes through unchanged; any other value
            // goes through Convert.ChangeType (for example, a short column into an int property),
            // which throws if the value cannot be converted.
            return target.IsInstanceOfType(value) ? value : Convert.ChangeType(value, target);
        }
    }
}
