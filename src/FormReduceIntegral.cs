/*
 * Lets the user pick how many points to deduct from the account named by the vip string and shows
 * the matching money amount. On load it reads shop options, fetches a table of point tiers and
 * amounts, and subtracts pending, wrapped-check and already-exchanged points from the account
 * balance to get the usable points. Users either type points into a spin edit or, in grade mode,
 * pick a tier from a combo. Every edit is converted to an amount by one of two converters chosen
 * by the ExchangeIntegralType option. OK validates the input and may ask for verification before
 * closing, and callers then read Amount and Integral.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Regent.Windows;
using Regent.Generic;
using Regent.Common;
using Regent.Vip;
using Regent.LocalBusiness;
using Torvoza.Plugin.Agent;
using PluginManager;
namespace Enhancement
{
    public partial class FormReduceIntegral : FormDialogRegent, IPlugin
    {
        /// <summary>
        /// Write-only; the value is subtracted from the usable points in FormReduceIntegral_Load,
        /// so it must be set before the form is shown to have any effect.
        /// </summary>
        public decimal IntegralUsedByExchange
        {
            set
            {
                _IntegralUsedByExchange = value;
            }
        }
        /// <summary>
        /// Reads back the amount last written by the edit-value handlers, so it matches whatever
        /// input the user changed last.
        /// </summary>
        public decimal Amount
        {
            get
            {
                return txtAmount.Text.ConvertToDecimal();
            }
        }
        /// <summary>
        /// Returns the value of whichever input is active: the spin edit normally, or the combo
        /// text in grade mode.
        /// </summary>
        public decimal Integral
        {
            get
            {
                if (!_IsByVipGrade)
                {
                    return seReduceIntegral.Value;
                }//else

                return cboReduceIntegral.Text.ConvertToDecimal();
            }
        }
        public FormReduceIntegral(string vip)
        {
            InitializeComponent();
            _Vip = vip;
        }
        /// <summary>
        /// Sets the language before loading captions; the one-argument constructor does neither.
        /// </summary>
        public FormReduceIntegral(string vip, GlobalRegent globalRegent)
        {
            InitializeComponent();
            this.Language = globalRegent.LanguageID;
            this.LoadCaptionsProperty("FormCustomerVipInfo");
            _Vip = vip;
        }
        private WebServiceRegentModule _RegentModule = new WebServiceRegentModule();
        private WebServiceRegentGeneric _RegentGeneric = new WebServiceRegentGeneric();
        /// <summary>
        /// Set during Load from the ReduceIntegralByVipGrade option. It switches the input to the
        /// combo and makes ExchangeIntegralToAmountOld stop after the first tier that fits.
        /// </summary>
        private bool _IsByVipGrade = false;
        private string _Vip;
        /// <summary>
        /// Both converters walk table 0 from its last row to its first, so their results depend on
        /// the row order of this table.
        /// </summary>
        private DataSet _DsMapping;
        private decimal _IntegralUsedByExchange = 0;
        private void SetFormCaption()
        {
            this.Text = GetCaption("FormReduceIntegral");
            lblAmount.Text = GetCaption("lblAmount");
            lblMaxAmount.Text = GetCaption("lblMaxAmount");
            lblNowCurrentIntegral.Text = GetCaption("lblNowCurrentIntegral");
            lblCurrentIntegral.Text = GetCaption("lblCurrentIntegral");
            labelRegent5.Text = GetCaption("labelRegent5");
            btnCancel.Text = LanguageManager.GetLanguage("Common", "Cancel");
            btnOK.Text = LanguageManager.GetLanguage("Common", "OK");
            lnkKeyboard.Text = LanguageManager.GetLanguage("Common", "lnkKeyboard");
        }

        /// <summary>
        /// Checks the active input against the displayed usable points, rejects a zero or empty
        /// amount, and then optionally asks for verification. Any failed check returns early and
        /// leaves the dialog open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (seReduceIntegral.Visible)
            {
                if (seReduceIntegral.Value == 0)
                {
                    MessageBox.Show("请输入抵减积分", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    seReduceIntegral.Focus();
                    return;
                }

                // Compares against the displayed text rather than a recomputed balance, so it uses
                // the figure worked out in Load.
                if (seReduceIntegral.Value > txtCurrentIntegral.Text.ConvertToDecimal())
                {
                    MessageBox.Show("请输入小于或等于当前积分的值", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    seReduceIntegral.Focus();
                    return;
                }
            }
            else
            {
                if (cboReduceIntegral.Text.Trim() == "")
                {
                    MessageBox.Show("请输入抵减积分", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    cboReduceIntegral.Focus();
                    return;
                }

                if (cboReduceIntegral.Text.ConvertToDecimal() > txtCurrentIntegral.Text.ConvertToDecimal())
                {
                    MessageBox.Show("请输入小于或等于当前积分的值", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    cboReduceIntegral.Focus();
                    return;
                }
            }

            // A zero amount occurs when the points fall below every tier, for example 50 points
            // when the smallest tier needs 100.
            if (txtAmount.Text.Trim() == "" || txtAmount.Text.Trim() == "0")
            {
                MessageBox.Show("无法计算兑换金额", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // When IntegralByPwd is "1", a cancelled FormVerifyVip leaves this dialog open with no
            // result set.
            if (_RegentGeneric.GetOptions("IntegralByPwd").Trim() == "1")
            {
                using (FormVerifyVip frm = new FormVerifyVip(_Vip))
                {
                    if (frm.ShowDialog() == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }

            // Setting DialogResult closes a form that was shown with ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FormReduceIntegral_Load(object sender, EventArgs e)
        {
            SetFormCaption();

            _IsByVipGrade = _RegentGeneric.GetOptions("ReduceIntegralByVipGrade").Trim() == "1";

            _DsMapping = IntegralAmount.GetIntegralAmount(GlobalRegent.GlobalRegentObject.ShopID);

            if (_RegentModule.ReturnID < 0)
            {
                MessageBox.Show(_RegentModule.ReturnMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            dgMapping.DataSource = _DsMapping.Tables[0];
            SetGridViewCaptions(gvMapping);
            gvMapping.Columns["Organization"].Caption = "组织";
            gvMapping.Columns["OrganizationID"].Visible = false;
            if (gvMapping.Columns["VipGrade"] != null)
            {
                gvMapping.Columns["VipGrade"].Caption = "等级";
            }
            // Usable points are the balance minus the pending, wrapped and exchanged points. For
            // example, 1000 - 200 - 100 - 50 = 650, and that figure is both displayed and
            // converted to the maximum amount.
            decimal currentVipIntegral = _RegentModule.GetVipIntegralByVip(_Vip);
            if (_RegentModule.ReturnID < 0)
            {
                MessageBox.Show(_RegentModule.ReturnMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            decimal counteractIntegral = new CheckBusiness().GetNotDealedCheckCounteractIntegral(this._Vip);
            decimal wrapCheckCounteractIntegral = 0;
            // Wrapped-check points are subtracted only when IsSaveToTempTable is "1"; otherwise
            // they stay 0.
            if (_RegentGeneric.GetOptions("IsSaveToTempTable").Trim() == "1")
            {
                wrapCheckCounteractIntegral = _RegentModule.GetCheckWrapCheckCounteractIntegral(this._Vip);
            }
            currentVipIntegral = currentVipIntegral - counteractIntegral - wrapCheckCounteractIntegral - _IntegralUsedByExchange;

            txtCurrentIntegral.Text = currentVipIntegral.ToString();
            decimal maxAmount = 0;
            if (_RegentGeneric.GetOptions("ExchangeIntegralType") == "1")
            {
                maxAmount = ExchangeIntegralToAmountOld(currentVipIntegral);
            }
            else
            {
                maxAmount = ExchangeIntegralToAmount(currentVipIntegral);
            }
            txtMaxAmount.Text = maxAmount.ToString();

            // Grade mode offers each tier's Integral value as a fixed choice and hides the maximum
            // amount.
            if (_IsByVipGrade)
            {
                cboReduceIntegral.Visible = true;
                seReduceIntegral.Visible = false;
                lblMaxAmount.Visible = false;
                txtMaxAmount.Visible = false;
                foreach (DataRow dr in _DsMapping.Tables[0].Rows)
                {
                    cboReduceIntegral.Properties.Items.Add(dr["Integral"].ToString());
                }
            }
            else
            {
                cboReduceIntegral.Visible = false;
                seReduceIntegral.Visible = true;
                lblMaxAmount.Visible = true;
                txtMaxAmount.Visible = true;
            }

            // With UseIntegralScale the spin edit cannot be typed into; its value comes from
            // focusing a grid row in gvMapping_FocusedRowChanged.
            if (_RegentGeneric.GetOptions("UseIntegralScale") == "1")
            {
                seReduceIntegral.Properties.ReadOnly = true;
            }
        }
        /// <summary>
        /// 积分兑换金额
        /// </summary>
        private decimal ExchangeIntegralToAmountOld(decimal integral)
        {
            // Greedy split across tiers. With tiers 100→1 and 500→6, where 500 is the last row,
            // and 1250 points: the 500 tier fits twice for 12 with 250 left, then the 100 tier
            // fits twice for 2, giving 14 in total. The remaining 50 points are dropped. In grade
            // mode the result is 12.
            DataRow dr;
            decimal times = 0;
            decimal result = 0;
            decimal tierAmount = 0;
            decimal tierIntegral = 0;
            decimal restIntegral = integral;
            //从最大的开始算
            for (int i = _DsMapping.Tables[0].Rows.Count - 1; i >= 0; i--)
            {
                dr = _DsMapping.Tables[0].Rows[i];
                tierAmount = dr["Amount"].ConvertToDecimal();
                tierIntegral = dr["Integral"].ConvertToDecimal();
                times = restIntegral / tierIntegral;
                if (times >= 1)
                {
                    // Only whole multiples of a tier count; the fraction carries on to the next
                    // row as remaining points.
                    result = result + Math.Floor(times) * tierAmount;
                    restIntegral = restIntegral - Math.Floor(times) * tierIntegral;
                    // In grade mode only the first tier that fits is counted.
                    if (_IsByVipGrade)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Takes the first row, scanning from the end, whose Integral is at most the given points,
        /// and applies that row's rate to all of the points. With 500→6 and 1250 points the result
        /// is 1250 × 6 / 500 = 15.00. If no row fits, the result is 0.
        /// </summary>
        private decimal ExchangeIntegralToAmount(decimal integral)
        {
            DataRow dr;
            decimal result = 0;
            decimal tierAmount = 0;
            decimal tierIntegral = 0;
            //从最大的开始算
            for (int i = _DsMapping.Tables[0].Rows.Count - 1; i >= 0; i--)
            {
                dr = _DsMapping.Tables[0].Rows[i];
                tierAmount = dr["Amount"].ConvertToDecimal();
                tierIntegral = dr["Integral"].ConvertToDecimal();
                if (integral >= tierIntegral)
                {
                    result = integral * (tierAmount / tierIntegral);
                    // The rate division can produce long fractions, so the result is rounded to
                    // two decimals.
                    result = Math.Round(result, 2);
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Reused across clicks until it is disposed, so only one keyboard window is open at a
        /// time.
        /// </summary>
        ScreenKeyboard.ScreenKeyboard frmScreenKeyboard = null;
        /// <summary>
        /// Captured on mouse move, while the previously focused field is still the active control,
        /// because clicking the link could move focus to the link itself.
        /// </summary>
        Control _PrevControl = null;
        private void lnkKeyboard_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (frmScreenKeyboard == null || frmScreenKeyboard.IsDisposed) frmScreenKeyboard = new ScreenKeyboard.ScreenKeyboard(this, _PrevControl);
            frmScreenKeyboard.TopMost = true;
            frmScreenKeyboard.Show();
        }
        private void lnkKeyboard_MouseMove(object sender, MouseEventArgs e)
        {
            _PrevControl = this.ActiveControl;
        }

        /// <summary>
        /// Closes the keyboard window together with this form so it is not left open on its own.
        /// </summary>
        private void FormReduceIntegral_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (frmScreenKeyboard != null && !frmScreenKeyboard.IsDisposed) frmScreenKeyboard.Close();
            frmScreenKeyboard = null;
        }

        /// <summary>
        /// Recalculates the displayed amount on every change, using the same converter choice as
        /// the maximum amount in Load.
        /// </summary>
        private void seReduceIntegral_EditValueChanged(object sender, EventArgs e)
        {
            decimal amount = 0;
            if (_RegentGeneric.GetOptions("ExchangeIntegralType") == "1")
            {
                amount = ExchangeIntegralToAmountOld(seReduceIntegral.Value);
            }
            else
            {
                amount = ExchangeIntegralToAmount(seReduceIntegral.Value);
            }
            txtAmount.Text = amount.ToString();
        }

        /// <summary>
        /// Grade-mode counterpart; the combo text is parsed, so an empty selection converts to
        /// whatever ConvertToDecimal yields for "".
        /// </summary>
        private void cboReduceIntegral_EditValueChanged(object sender, EventArgs e)
        {
            decimal amount = 0;
            if (_RegentGeneric.GetOptions("ExchangeIntegralType") == "1")
            {
                amount = ExchangeIntegralToAmountOld(cboReduceIntegral.Text.Trim().ConvertToDecimal());
            }
            else
            {
                amount = ExchangeIntegralToAmount(cboReduceIntegral.Text.Trim().ConvertToDecimal());
            }
            txtAmount.Text = amount.ToString();
        }

        /// <summary>
        /// With UseIntegralScale, selecting a tier row copies its Integral value into the read-only
        /// spin edit. That changes the spin edit's value, so its handler recomputes the amount.
        /// </summary>
        private void gvMapping_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (_RegentGeneric.GetOptions("UseIntegralScale") == "1")
            {
                DataTable dt = null;
                if (this.dgMapping.DataSource == null)
                {
                    return;
                }
                dt = (DataTable)this.dgMapping.DataSource;
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = this.gvMapping.GetFocusedDataRow();
                    seReduceIntegral.Text = dr["Integral"].ToString();
                }
            }
        }

    }
}
