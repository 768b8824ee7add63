// Stand-in for the DevExpress WinForms editors (XtraEditors), built over System.Windows.Forms: only the members this plug-in uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Utils
{
    public enum EditorShowMode
    {
        Default,
        MouseDownFocused
    }

    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
    }

    public class AppearanceObject
    {
        public Color ForeColor { get; set; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Ellipsis,
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    public class EditorButton
    {
        public EditorButton()
        {
        }

        /// <summary>
        /// The kind is ignored in this stub, unlike DevExpress, where it sets the button's Kind,
        /// such as an ellipsis or a combo arrow.
        /// </summary>
        public EditorButton(ButtonPredefines kind)
        {
        }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>
    /// These arguments carry nothing, unlike DevExpress, whose ButtonPressedEventArgs names the
    /// pressed Button.
    /// </summary>
    public class ButtonPressedEventArgs : EventArgs
    {
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
            Valid = true;
        }

        public object Value { get; set; }

        public bool Valid { get; set; }

        public string ErrorText { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool _ReadOnly;

        // The editor that owns these properties applies them when they change.
        internal Action Changed;

        public string Name { get; set; }

        public bool AutoHeight { get; set; }

        public bool ReadOnly
        {
            get
            {
                return _ReadOnly;
            }
            set
            {
                _ReadOnly = value;
                OnChanged();
            }
        }

        protected void OnChanged()
        {
            if (Changed != null)
            {
                Changed();
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class MaskProperties
    {
        /// <summary>
        /// The mask is only stored in this stub and restricts no input, unlike DevExpress, where
        /// EditMask limits what the editor accepts.
        /// </summary>
        public string EditMask { get; set; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles _TextEditStyle;

        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public TextEditStyles TextEditStyle
        {
            get
            {
                return _TextEditStyle;
            }
            set
            {
                _TextEditStyle = value;
                OnChanged();
            }
        }

        public event ButtonPressedEventHandler ButtonClick;

        internal void RaiseButtonClick(object sender)
        {
            if (ButtonClick != null)
            {
                ButtonClick(sender, new ButtonPressedEventArgs());
            }
        }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        public bool IsFloatValue { get; set; } = true;
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        // A combo editor points this at its own item list.
        public IList Items { get; internal set; } = new ArrayList();
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
    }
}

namespace DevExpress.XtraEditors
{
    public class LookAndFeelSettings
    {
        public bool UseDefaultLookAndFeel { get; set; }
    }

    public class XtraForm : Form
    {
        public LookAndFeelSettings LookAndFeel { get; } = new LookAndFeelSettings();
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// This stub shows the standard WinForms message box, without the DevExpress skin.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class SimpleButton : Button
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>
        /// The foreground color is copied once, when the control is created, so later changes to
        /// Appearance show nothing here, unlike DevExpress, which repaints with the new appearance.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Appearance.Options.UseForeColor)
            {
                ForeColor = Appearance.ForeColor;
            }
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = CreateProperties();
            Properties.Changed = delegate { ReadOnly = Properties.ReadOnly; };
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        public bool EnterMoveNextControl { get; set; }

        public virtual object EditValue
        {
            get
            {
                return Text;
            }
            set
            {
                Text = Convert.ToString(value);
            }
        }

        public event EventHandler EditValueChanged;

        protected virtual RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemTextEdit();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (EditValueChanged != null)
            {
                EditValueChanged(this, e);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (EnterMoveNextControl && e.KeyCode == Keys.Enter && Parent != null)
            {
                Parent.SelectNextControl(this, true, true, true, true);
                e.Handled = true;
            }
        }
    }

    public class SpinEdit : TextEdit
    {
        public new RepositoryItemSpinEdit Properties
        {
            get
            {
                return (RepositoryItemSpinEdit)base.Properties;
            }
        }

        public decimal Value
        {
            get
            {
                decimal value;
                decimal.TryParse(Text, out value);
                return Properties.IsFloatValue ? value : Math.Truncate(value);
            }
            set
            {
                Text = value.ToString();
            }
        }

        public override object EditValue
        {
            get
            {
                return Value;
            }
            set
            {
                Value = Convert.ToDecimal(value);
            }
        }

        protected override RepositoryItemTextEdit CreateProperties()
        {
            return new RepositoryItemSpinEdit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The arrow keys spin the value by one.
            if (!ReadOnly && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                Value += e.KeyCode == Keys.Up ? 1 : -1;
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Only digits are typed, and a decimal point where the value may be fractional.
            e.Handled = !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && !(Properties.IsFloatValue && e.KeyChar == '.');
            base.OnKeyPress(e);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Items = Items;
            Properties.Changed = delegate
            {
                DropDownStyle = Properties.TextEditStyle == TextEditStyles.HideTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                // ReadOnly disables the whole control in this stub, unlike DevExpress, which keeps
                // a read-only combo enabled and focusable but unchangeable.
                Enabled = !Properties.ReadOnly;
            };
        }

        private string _EditValue = "";

        public RepositoryItemComboBox Properties { get; private set; }

        public event EventHandler EditValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            OnEditValueChanged();
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            OnEditValueChanged();
        }

        // Typing raises TextChanged and choosing an item SelectedIndexChanged; the value changes once.
        private void OnEditValueChanged()
        {
            if (Text != _EditValue)
            {
                _EditValue = Text;
                if (EditValueChanged != null)
                {
                    EditValueChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
