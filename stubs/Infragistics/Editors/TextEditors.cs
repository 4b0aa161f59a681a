// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinEditors), written from how this project calls it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>Base of the text-like editors (text editor, combo editor).</summary>
    public abstract class TextEditorControlBase : EditorControlBase
    {
        private int maxLength;

        /// <summary>Longest text the user may enter; 0 means no limit.</summary>
        public virtual int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }
    }

    /// <summary>A TextBox with optional buttons on its right side.</summary>
    public class UltraTextEditor : TextEditorControlBase
    {
        private readonly TextBox box;
        private readonly EditorButtonsCollection buttonsRight;

        public UltraTextEditor()
        {
            box = new TextBox { BorderStyle = BorderStyle.Fixed3D };
            Host(box);
            box.TextChanged += (s, e) => OnTextChanged(e);
            buttonsRight = new EditorButtonsCollection(this);
        }

        /// <summary>Raised when the user or the code changed the text.</summary>
        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public override int MaxLength
        {
            get { return base.MaxLength; }
            set
            {
                base.MaxLength = value;
                box.MaxLength = value > 0 ? value : 32767;
            }
        }

        public bool Multiline
        {
            get { return box.Multiline; }
            set
            {
                box.Multiline = value;
                box.ScrollBars = value ? ScrollBars.Vertical : ScrollBars.None;
            }
        }

        public bool ReadOnly
        {
            get { return box.ReadOnly; }
            set { box.ReadOnly = value; }
        }

        /// <summary>
        /// In this stub the flag is only stored and changes nothing on screen, unlike the
        /// Infragistics editor, where it shows an indicator when the text does not fit.
        /// </summary>
        public bool ShowOverflowIndicator { get; set; }

        public EditorButtonsCollection ButtonsRight { get { return buttonsRight; } }

        /// <summary>Shows an editor button as a push button at the right edge.</summary>
        internal void ShowButton(EditorButtonBase button)
        {
            Button b = new EditorPushButton { Dock = DockStyle.Right, Width = 24, TabStop = false, Text = button.Text, Enabled = button.Enabled };
            b.Click += (s, e) => button.OnClick(this);
            button.Shown = b;
            Controls.Add(b);
            b.BringToFront();
            box.BringToFront();
        }
    }

    /// <summary>The push button of an editor button; it draws its caption itself, since a button as low as
    /// a text box may leave it out.</summary>
    internal class EditorPushButton : Button
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }

    public abstract class EditorButtonBase
    {
        private string text;
        private bool enabled = true;

        protected EditorButtonBase(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (Shown != null) Shown.Text = value;
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (Shown != null) Shown.Enabled = value;
            }
        }

        /// <summary>The push button that shows this editor button, once added to an editor.</summary>
        internal Button Shown { get; set; }

        public event EditorButtonEventHandler Click;

        internal void OnClick(object editor)
        {
            Click?.Invoke(editor, new EditorButtonEventArgs(this));
        }
    }

    public class EditorButton : EditorButtonBase
    {
        public EditorButton(string key) : base(key)
        {
        }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButtonBase button)
        {
            Button = button;
        }

        public EditorButtonBase Button { get; private set; }
    }

    public class EditorButtonsCollection
    {
        private readonly List<EditorButtonBase> list = new List<EditorButtonBase>();
        private readonly UltraTextEditor owner;

        internal EditorButtonsCollection(UltraTextEditor owner)
        {
            this.owner = owner;
        }

        public int Count { get { return list.Count; } }

        public EditorButtonBase this[int index] { get { return list[index]; } }

        public int Add(EditorButtonBase button)
        {
            list.Add(button);
            owner.ShowButton(button);
            return list.Count - 1;
        }

        /// <summary>Index of the button with the key, or -1.</summary>
        public int IndexOf(string key)
        {
            return list.FindIndex(b => b.Key == key);
        }
    }

    /// <summary>A drop-down list of ValueListItems.</summary>
    public class UltraComboEditor : TextEditorControlBase
    {
        private readonly ComboBox combo;
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();

        public UltraComboEditor()
        {
            combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            Host(combo);
            combo.SelectedIndexChanged += (s, e) =>
            {
                OnTextChanged(EventArgs.Empty);
                SelectionChanged?.Invoke(this, EventArgs.Empty);
            };
            items.Changed += ItemsChanged;
        }

        /// <summary>Raised when the selected item changed.</summary>
        public event EventHandler SelectionChanged;

        public ValueListItemsCollection Items { get { return items; } }

        public int SelectedIndex
        {
            get { return combo.SelectedIndex; }
            set { combo.SelectedIndex = value; }
        }

        public ValueListItem SelectedItem { get { return combo.SelectedItem as ValueListItem; } }

        /// <summary>The data value of the selected item; setting it selects the item with that data value.</summary>
        public object Value
        {
            get { return SelectedItem != null ? SelectedItem.DataValue : null; }
            set
            {
                int found = -1;
                for (int i = 0; i < items.Count && found < 0; i++)
                    if (Equals(items[i].DataValue, value)) found = i;
                for (int i = 0; i < items.Count && found < 0 && value != null; i++)
                    if (Convert.ToString(items[i].DataValue) == Convert.ToString(value)) found = i;
                combo.SelectedIndex = found;
            }
        }

        public override string Text
        {
            get { return combo.Text; }
            set
            {
                int i = combo.FindStringExact(value);
                if (i >= 0) combo.SelectedIndex = i;
            }
        }

        /// <summary>Index of the first item whose text starts with the string, or -1.</summary>
        public int FindString(string s)
        {
            return combo.FindString(s);
        }

        private void ItemsChanged(object sender, EventArgs e)
        {
            object selected = combo.SelectedItem;
            combo.BeginUpdate();
            combo.Items.Clear();
            foreach (ValueListItem item in items) combo.Items.Add(item);
            combo.EndUpdate();
            if (selected != null && combo.Items.Contains(selected)) combo.SelectedItem = selected;
        }
    }
}
