/*
 * Loads one tab-separated text asset from Resources the first time any item is asked for, fills an
 * array of TItem by reflection from it, and serves lookups from that array afterwards. GetAllItem
 * triggers Load, and GetItem scans what GetAllItem returns. ParseCell turns each cell into the
 * type of the field its column names.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace Melnolix
{
    public interface ITableItem
    {
        int Key();
    }

    /// <summary>
    /// Reads Resources "TxtTables/" + TableName() once, on first use: tab-separated text, a header
    /// row naming TItem's public fields (int, float, string or SmartInt), then one row per item.
    /// </summary>
    public abstract class TableManager<TItem, TManager> : Singleton<TManager> where TItem : ITableItem, new()
    {
        /// <summary>
        /// Stays null until the first GetAllItem call; after that it is never reloaded.
        /// </summary>
        private TItem[] mItems;

        public abstract string TableName();

        public TItem[] GetAllItem()
        {
            if (mItems == null)
            {
                Load();
            }
            return mItems;
        }

        /// <summary>
        /// Linear scan: with duplicate keys the first row wins, and a missing key gives
        /// default(TItem), which is null when TItem is a class.
        /// </summary>
        public TItem GetItem(int key)
        {
            foreach (TItem item in GetAllItem())
            {
                if (item.Key() == key)
                {
                    return item;
                }
            }
            return default(TItem);
        }

        private void Load()
        {
            TextAsset textAsset = (TextAsset)Resources.Load("TxtTables/" + TableName());
            // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF endings and
            // drops blank lines, so lines[0] is the first non-blank line.
            string[] lines = textAsset.text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            string[] header = lines[0].Split('\t');
            FieldInfo[] fields = new FieldInfo[header.Length];
            for (int i = 0; i < header.Length; ++i)
            {
                // Every header name must match a public instance field of TItem, or fields[i] is
                // null and SetValue below throws.
                fields[i] = typeof(TItem).GetField(header[i]);
            }

            mItems = new TItem[lines.Length - 1];
            for (int row = 1; row < lines.Length; ++row)
            {
                string[] cells = lines[row].Split('\t');
                // Boxed as object so that SetValue writes into this one box even when TItem is a
                // struct; setting fields on an unboxed struct would change only a boxed copy.
                object item = new TItem();
                for (int i = 0; i < fields.Length; ++i)
                {
                    // Cells map to fields by column position: a short row throws
                    // IndexOutOfRangeException, and extra cells are ignored.
                    fields[i].SetValue(item, ParseCell(fields[i].FieldType, cells[i]));
                }
                mItems[row - 1] = (TItem)item;
            }
        }

        private static object ParseCell(Type type, string cell)
        {
            if (type == typeof(int))
            {
                return int.Parse(cell);
            }
            if (type == typeof(float))
            {
                // Parsed with the current culture, so the decimal separator in the table must
                // match it.
                return float.Parse(cell);
            }
            if (type == typeof(SmartInt))
            {
                return (SmartInt)int.Parse(cell);
            }
            // Any other field type gets the raw string, and SetValue throws ArgumentException
            // unless the field is a string.
            return cell;
        }
    }
}
