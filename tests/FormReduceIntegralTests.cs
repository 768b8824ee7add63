/*
 * Drives the points deduction dialog, created through the host example's own FindForm and
 * OpenReduceIntegral, and checks the plug-in menu by user, the usable points, the amount under
 * each calculation type, tier-only mode, the refusals on OK and the member password step. Options
 * are set with Ui.SetOption before a form is shown. Steps on a modal dialog are queued with
 * ui.Then before the call that opens it. The texts the dialog shows are checked in order through
 * ui.Said.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Torvoza.Common;
using Xunit;
using Example = HostExample.Program;

namespace Enhancement.Tests
{
    public class FormReduceIntegralTests
    {
        private const string OK = "确认(&O)";
        private static readonly Assembly Plugin = typeof(FormReduceIntegral).Assembly;

        /// <summary>
        /// The deduction dialog as the host example creates it, for shop S01 (tiers 500→30 and 1000→70).
        /// </summary>
        private static Form Create(string vip = "V001", decimal integralUsedByExchange = 100)
        {
            return Example.OpenReduceIntegral(Example.FindForm(Plugin, "Regent.Vip.FormReduceIntegral"), "S01", vip, integralUsedByExchange);
        }

        /// <summary>
        /// Shows the dialog modelessly so a test can set and read its controls directly; Create
        /// leaves it unshown for the test that needs ShowDialog.
        /// </summary>
        private static Form Show(string vip = "V001", decimal integralUsedByExchange = 100)
        {
            Form form = Create(vip, integralUsedByExchange);
            form.Show();
            return form;
        }

        private static string Text(Form form, string name)
        {
            return Ui.Find<Control>(form, name).Text;
        }

        private static void Points(Form form, string points)
        {
            Ui.Find<Control>(form, "seReduceIntegral").Text = points;
        }

        [Fact]
        public void DeductPointsThroughTheHostExample()
        {
            Ui.Run(ui =>
            {
                Form form = Create();
                string[] shown = null;
                // ShowDialog blocks until the dialog closes, so these steps are queued first, and
                // the texts are captured inside because they can only be asserted after ShowDialog
                // returns.
                ui.Then(dialog =>
                {
                    Points(dialog, "500");
                    shown = new[] { Text(dialog, "txtCurrentIntegral"), Text(dialog, "txtMaxAmount"), Text(dialog, "txtAmount") };
                    Ui.Click(dialog, OK);
                });
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                // 650 is the same usable figure as in the next test; 39.00 equals 650 × 30 / 500,
                // and 30.00 is the 500 tier's amount for the 500 points entered.
                Assert.Equal(new[] { "650", "39.00", "30.00" }, shown);
                dynamic result = form;
                Assert.Equal(500m, result.Integral);
                Assert.Equal(30m, result.Amount);
            });
        }

        [Fact]
        public void HostExampleListsMenuByRightAndFindsTheFormOfAModule()
        {
            Ui.Run(ui =>
            {
                GlobalObject.UserID = "001";
                Assert.Equal(new[] { "积分抵减设置" }, Example.Menu(Plugin));
                GlobalObject.UserID = "003";
                Assert.Empty(Example.Menu(Plugin));
                // A module that no plug-in replaces gives null from FindForm rather than an
                // exception.
                Assert.Equal(typeof(IntegralAmountForm), Example.FindForm(Plugin, "Torvoza.Vip.IntegralAmountForm"));
                Assert.Equal(typeof(FormReduceIntegral), Example.FindForm(Plugin, "Regent.Vip.FormReduceIntegral"));
                Assert.Null(Example.FindForm(Plugin, "Torvoza.Vip.VipGradeForm"));
            });
        }

        [Fact]
        public void UsablePointsAreTheBalanceLessChecksAndExchange()
        {
            Ui.Run(ui =>
            {
                // 1000 - 200 unsettled - 50 wrapped - 100 used by exchange
                Form form = Show();
                Assert.Equal("650", Text(form, "txtCurrentIntegral"));
                form.Close();

                // With this option at 0 the expected usable points are 50 higher, 700 instead of
                // 650.
                Ui.SetOption("IsSaveToTempTable", "0");
                form = Show();
                Assert.Equal("700", Text(form, "txtCurrentIntegral"));
                form.Close();

                // An unknown member is reported once and shows 0 usable points.
                form = Show("V999", 0);
                Assert.Equal(new[] { "会员不存在：V999" }, ui.Said);
                Assert.Equal("0", Text(form, "txtCurrentIntegral"));
                form.Close();
            });
        }

        /// <summary>
        /// 499 is below the lowest tier of 500, so both types expect 0; for 1500 under type 1 the
        /// expected 100 is 70 + 30, the 1000 and 500 tiers' amounts added. The texts are compared
        /// exactly, so 70.00 against 100 also pins each type's number format.
        /// </summary>
        [Theory]
        [InlineData("0", "1000", "70.00")]
        [InlineData("0", "499", "0")]
        [InlineData("1", "1500", "100")]
        [InlineData("1", "499", "0")]
        public void AmountOfPointsByCalculationType(string exchangeIntegralType, string points, string amount)
        {
            Ui.Run(ui =>
            {
                Ui.SetOption("ExchangeIntegralType", exchangeIntegralType);
                Form form = Show("V001", 0);
                // 1500 is more than the member's 1000-point balance, yet an amount is still
                // expected; the limit is checked when OK is pressed.
                Points(form, points);
                Assert.Equal(amount, Text(form, "txtAmount"));
                form.Close();
            });
        }

        [Fact]
        public void GradeModeOffersTheTiersPoints()
        {
            Ui.Run(ui =>
            {
                Ui.SetOption("ReduceIntegralByVipGrade", "1");
                Form form = Show();
                ComboBox tiers = Ui.Find<ComboBox>(form, "cboReduceIntegral");
                Assert.Equal(new[] { true, false, false }, new[] { tiers.Visible, Ui.Find<Control>(form, "seReduceIntegral").Visible, Ui.Find<Control>(form, "txtMaxAmount").Visible });
                Assert.Equal(new[] { "500", "1000" }, tiers.Items.Cast<string>());

                // 1000 exceeds the 650 usable points, so OK is refused and the dialog stays open;
                // the 500 tier then passes.
                tiers.SelectedItem = "1000";
                Ui.Click(form, OK);
                Assert.Equal(new[] { "请输入小于或等于当前积分的值" }, ui.Said);
                tiers.SelectedItem = "500";
                Assert.Equal("30.00", Text(form, "txtAmount"));
                Ui.Click(form, OK);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(500m, ((dynamic)form).Integral);
                form.Close();
            });
        }

        [Fact]
        public void OkRefusesNoPointsTooManyPointsAndNoAmount()
        {
            Ui.Run(ui =>
            {
                Form form = Show();
                // Three refusals in turn: nothing entered, 700 over the 650 usable points, and 499
                // under the lowest tier, for which no amount can be worked out; none of them
                // closes the dialog.
                Ui.Click(form, OK);
                Points(form, "700");
                Ui.Click(form, OK);
                Points(form, "499");
                Ui.Click(form, OK);
                Assert.Equal(new[] { "请输入抵减积分", "请输入小于或等于当前积分的值", "无法计算兑换金额" }, ui.Said);
                Assert.Equal(DialogResult.None, form.DialogResult);
                form.Close();
            });
        }

        [Fact]
        public void OkAsksForTheMembersPassword()
        {
            Ui.Run(ui =>
            {
                Ui.SetOption("IntegralByPwd", "1");
                Form form = Show();
                Points(form, "500");
                // OK opens the member verification dialog; here a wrong password is reported and
                // the verification is cancelled, so the deduction dialog keeps DialogResult.None.
                ui.Then(verify =>
                {
                    Ui.All(verify).OfType<TextBox>().First().Text = "0000";
                    Ui.Click(verify, OK);
                    Ui.Click(verify, "取消(&C)");
                });
                Ui.Click(form, OK);
                Assert.Equal(DialogResult.None, form.DialogResult);

                // 1234 is the password the test data accepts for V001, so this time OK closes the
                // deduction dialog.
                ui.Then(verify =>
                {
                    Ui.All(verify).OfType<TextBox>().First().Text = "1234";
                    Ui.Click(verify, OK);
                });
                Ui.Click(form, OK);
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(new[] { "会员验证", "会员密码错误", "会员验证" }, ui.Said);
                form.Close();
            });
        }
    }
}
