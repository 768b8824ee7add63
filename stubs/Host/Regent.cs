// Stand-in for the host's point-of-sale client framework (Regent.*): only the members this plug-in uses; host data comes from the host's database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Host;
using Regent.Common;
using Regent.Generic;

namespace Regent.Common
{
    public class GlobalRegent
    {
        /// <summary>
        /// The point of sale's session, set by the host.
        /// </summary>
        public static GlobalRegent GlobalRegentObject { get; set; }

        public string LanguageID { get; set; }

        /// <summary>
        /// The shop's organization ID.
        /// </summary>
        public string ShopID { get; set; }
    }

    public static class ConvertExtensions
    {
        /// <summary>
        /// The value as a number; 0 where it is none.
        /// </summary>
        public static decimal ConvertToDecimal(this object value)
        {
            decimal result;
            return value != null && decimal.TryParse(value.ToString(), out result) ? result : 0;
        }
    }

    /// <summary>
    /// Screen texts from the host's table Captions, per form and language; a key without one is its own text.
    /// </summary>
    public static class LanguageManager
    {
        public static string GetLanguage(string formName, string key)
        {
            return Find(Load(formName, GlobalRegent.GlobalRegentObject.LanguageID), key);
        }

        internal static Dictionary<string, string> Load(string formName, string languageID)
        {
            Dictionary<string, string> captions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow dr in HostDatabase.Query("SELECT Name, Caption FROM Captions WHERE FormName = @p0 AND LanguageID = @p1", formName, languageID).Rows)
            {
                captions[(string)dr[0]] = (string)dr[1];
            }
            return captions;
        }

        internal static string Find(Dictionary<string, string> captions, string key)
        {
            string caption;
            return captions != null && captions.TryGetValue(key, out caption) ? caption : key;
        }
    }
}

namespace Regent.Generic
{
    public class WsRegentGeneric
    {
        public enum DictType
        {
            Grade
        }
    }

    public class WebServiceRegentGeneric
    {
        /// <summary>
        /// An option's value from the host's table Options; "" where it is not set.
        /// </summary>
        public string GetOptions(string name)
        {
            return Convert.ToString(HostDatabase.Scalar("SELECT Value FROM Options WHERE Name = @p0", name));
        }
    }
}

namespace Regent.LocalBusiness
{
    public class CheckBusiness
    {
        /// <summary>
        /// Points that the member's unsettled checks hold.
        /// </summary>
        public decimal GetNotDealedCheckCounteractIntegral(string vip)
        {
            return Convert.ToDecimal(HostDatabase.Scalar("SELECT COALESCE(SUM(CounteractIntegral), 0) FROM PosCheck WHERE Vip = @p0 AND NOT Dealed", vip));
        }
    }
}

namespace Regent.Vip
{
    public class WebServiceRegentModule
    {
        /// <summary>
        /// Below 0 when the last call failed; ReturnMessage then says why.
        /// </summary>
        public int ReturnID { get; private set; }

        public string ReturnMessage { get; private set; }

        public decimal GetVipIntegralByVip(string vip)
        {
            object integral = HostDatabase.Scalar("SELECT Integral FROM Vip WHERE Vip = @p0", vip);
            ReturnID = integral == null ? -1 : 0;
            ReturnMessage = integral == null ? "会员不存在：" + vip : "";
            return integral.ConvertToDecimal();
        }

        /// <summary>
        /// Points that the member's wrapped checks hold.
        /// </summary>
        public decimal GetCheckWrapCheckCounteractIntegral(string vip)
        {
            return Convert.ToDecimal(HostDatabase.Scalar("SELECT COALESCE(SUM(CounteractIntegral), 0) FROM WrapCheck WHERE Vip = @p0", vip));
        }
    }

    /// <summary>
    /// Asks for the member's password: OK only when it matches; Cancel returns Cancel.
    /// </summary>
    public class FormVerifyVip : Form
    {
        private TextBox txtPassword = new TextBox { PasswordChar = '*', Width = 150 };

        public FormVerifyVip(string vip)
        {
            Button btnOK = new Button { Text = "确认(&O)" };
            Button btnCancel = new Button { Text = "取消(&C)", DialogResult = DialogResult.Cancel };
            btnOK.Click += delegate
            {
                if (HostDatabase.Query("SELECT 1 FROM Vip WHERE Vip = @p0 AND Password = @p1", vip, txtPassword.Text).Rows.Count > 0)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show("会员密码错误", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    txtPassword.SelectAll();
                }
            };
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            panel.Controls.AddRange(new Control[] { new Label { Text = "会员密码：", AutoSize = true, Margin = new Padding(3, 6, 3, 3) }, txtPassword, btnOK, btnCancel });
            Controls.Add(panel);
            Text = "会员验证";
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 80);
        }
    }
}

namespace Regent.Windows
{
    /// <summary>
    /// The point of sale's dialog: screen texts in its language.
    /// </summary>
    public class FormDialogRegent : XtraForm
    {
        private Dictionary<string, string> _Captions;

        public string Language { get; set; }

        public void LoadCaptionsProperty(string formName)
        {
            _Captions = LanguageManager.Load(formName, Language);
        }

        public string GetCaption(string key)
        {
            return LanguageManager.Find(_Captions, key);
        }

        public void SetGridViewCaptions(GridView view)
        {
            foreach (DataGridViewColumn column in view.GridControl.Columns)
            {
                column.HeaderText = GetCaption(column.DataPropertyName);
            }
        }
    }

    public class PanelRegent : PanelControl
    {
    }

    public class LabelRegent : Label
    {
    }

    public class TextBoxRegent : TextEdit
    {
    }

    public class SpinEditRegent : SpinEdit
    {
    }

    public class ComboBoxEditRegent : ComboBoxEdit
    {
        public bool dictSel { get; set; }

        public WsRegentGeneric.DictType dictType { get; set; }

        public bool IsInited { get; set; }

        public bool OnlyInitOneTime { get; set; }
    }

    public class ButtonRegent : SimpleButton
    {
        public string ButtonName { get; set; }
    }

    public class DataGridViewRegent : GridControl
    {
    }
}
