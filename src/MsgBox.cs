/*
 * Shows a fixed-size, screen-centred modal question with Yes and No buttons and turns the answer
 * into a string code. ShowBox builds the form, runs it with ShowDialog and disposes it when the
 * using block ends. Enter presses Yes through AcceptButton, and Esc presses No through
 * CancelButton.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Typing_Pilot
{
    /// <summary>
    /// Small modal question with Yes and No. ShowBox returns "1" for Yes and "2" for No (also
    /// for Esc or closing the box).
    /// </summary>
    public class MsgBox : Form
    {
        /// <summary>
        /// Private, so a box is only ever created, shown and disposed through ShowBox.
        /// </summary>
        MsgBox(string message)
        {
            this.Text = new connectionProvider().MessageTitle;
            this.ClientSize = new Size(320, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = this.MinimizeBox = this.ShowInTaskbar = false;

            Label lblMessage = new Label { Text = message, Location = new Point(20, 20), Width = 280 };
            Button btnYes = new Button { Text = "Yes", Location = new Point(130, 60), DialogResult = DialogResult.Yes };
            Button btnNo = new Button { Text = "No", Location = new Point(220, 60), DialogResult = DialogResult.No };

            this.AcceptButton = btnYes;
            this.CancelButton = btnNo;
            Controls.AddRange(new Control[] { lblMessage, btnYes, btnNo });
        }

        public static string ShowBox(string message)
        {
            using (MsgBox box = new MsgBox(message))
            {
                // Only Yes gives "1"; the close box gives DialogResult.Cancel, which also lands on
                // "2".
                return box.ShowDialog() == DialogResult.Yes ? "1" : "2";
            }
        }
    }
}
