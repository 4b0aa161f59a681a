// Stand-in for the Infragistics control library (Infragistics.Win value lists), written from how this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
    /// <summary>A list of data value / display text pairs (grid column drop-downs, combo editor items).</summary>
    public class ValueList
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();

        public ValueListItemsCollection ValueListItems { get { return items; } }

        /// <summary>The data value of the item at the index.</summary>
        public object GetValue(int index)
        {
            return items[index].DataValue;
        }
    }

    public class ValueListItem
    {
        public ValueListItem(object dataValue, string displayText)
        {
            DataValue = dataValue;
            DisplayText = displayText;
        }

        public object DataValue { get; set; }

        public string DisplayText { get; set; }

        public override string ToString()
        {
            return DisplayText ?? Convert.ToString(DataValue);
        }
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> list = new List<ValueListItem>();

        /// <summary>Raised after the list changed (the combo editor refills its items).</summary>
        internal event EventHandler Changed;

        public int Count { get { return list.Count; } }

        public ValueListItem this[int index] { get { return list[index]; } }

        public ValueListItem Add(object dataValue, string displayText)
        {
            ValueListItem item = new ValueListItem(dataValue, displayText);
            list.Add(item);
            Changed?.Invoke(this, EventArgs.Empty);
            return item;
        }

        public void Clear()
        {
            list.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public int IndexOf(ValueListItem item)
        {
            return list.IndexOf(item);
        }

        public IEnumerator<ValueListItem> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }
}
