// Stands in for Oracle's client (Oracle.ManagedDataAccess): the parameters of an OracleCommand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> _items = new List<OracleParameter>();

        internal IList<OracleParameter> Items
        {
            get { return _items; }
        }

        public new OracleParameter this[string parameterName]
        {
            get { return (OracleParameter)GetParameter(parameterName); }
            set { SetParameter(parameterName, value); }
        }

        /// <summary>
        /// Only Add(OracleParameter) and Add(object) are offered here; Oracle's client also has Add
        /// overloads taking a parameter name with a type or a value.
        /// </summary>
        public OracleParameter Add(OracleParameter value)
        {
            _items.Add(value);
            return value;
        }

        public override int Add(object value)
        {
            _items.Add((OracleParameter)value);
            return _items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (var value in values)
                Add(value);
        }

        public override void Clear()
        {
            _items.Clear();
        }

        public override bool Contains(object value)
        {
            return _items.Contains(value as OracleParameter);
        }

        public override bool Contains(string value)
        {
            return IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        public override int Count
        {
            get { return _items.Count; }
        }

        public override IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        protected override DbParameter GetParameter(int index)
        {
            return _items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            var index = IndexOf(parameterName);
            if (index < 0)
                throw new IndexOutOfRangeException(parameterName);
            return _items[index];
        }

        public override int IndexOf(object value)
        {
            return _items.IndexOf(value as OracleParameter);
        }

        // Names match without their ':' bind prefix and regardless of case.
        public override int IndexOf(string parameterName)
        {
            var name = (parameterName ?? string.Empty).TrimStart(':');
            return _items.FindIndex(p => string.Equals((p.ParameterName ?? string.Empty).TrimStart(':'), name, StringComparison.OrdinalIgnoreCase));
        }

        public override void Insert(int index, object value)
        {
            _items.Insert(index, (OracleParameter)value);
        }

        public override void Remove(object value)
        {
            _items.Remove((OracleParameter)value);
        }

        public override void RemoveAt(int index)
        {
            _items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            _items.RemoveAt(IndexOf(parameterName));
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            _items[index] = (OracleParameter)value;
        }

        protected override void SetParameter(string parameterName, DbParameter value)
        {
            _items[IndexOf(parameterName)] = (OracleParameter)value;
        }

        public override object SyncRoot
        {
            get { return ((ICollection)_items).SyncRoot; }
        }
    }
}
