// Stand-in for the host's on-screen keyboard (ScreenKeyboard): a small top-most form whose keys type into one control.
using System.Drawing;
using System.Windows.Forms;

namespace ScreenKeyboard
{
    public class ScreenKeyboard : Form
    {
        public ScreenKeyboard(Form owner, Control target)
        {
            FlowLayoutPanel keys = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (string key in new string[] { "7", "8", "9", "4", "5", "6", "1", "2", "3", "0", ".", "←" })
            {
                Button button = new Button { Text = key, Size = new Size(40, 40), TabStop = false };
                button.Click += delegate
                {
                    if (target != null)
                    {
                        target.Text = key != "←" ? target.Text + key : target.Text.Substring(0, System.Math.Max(0, target.Text.Length - 1));
                    }
                };
                keys.Controls.Add(button);
            }
            Controls.Add(keys);
            Owner = owner;
            Text = "屏幕键盘";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            ClientSize = new Size(144, 190);
        }
    }
}
