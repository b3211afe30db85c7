/*
 * A Windows Forms typing drill that shows one random key at a time and scores how well the user
 * types it. The constructor builds a toolbar, a target and an input box, two hand pictures with
 * hidden finger dots, and an on-screen keyboard, then wires a one-second countdown. Start resets
 * the counters, loads the time in seconds and picks the first key. Each key press in the input box
 * is counted, checked against the current key, flashed on the keyboard, and followed by a new key.
 * The countdown reaching zero or Submit ends the test, writes WPM and accuracy to a label, and
 * Export saves that label to a text file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Typing_Pilot
{
    public class FirstPractise : Form
    {
        [DllImport("user32.dll")]
        static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        const int EM_SCROLLCARET = 0xB7;

        /// <summary>
        /// Holds timer1 from InitializeComponent so that Dispose releases it together with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Timer timer1;

        /// <summary>
        /// The countdown clock; whether it is enabled also tells EndTest whether a test is running.
        /// </summary>
        Timer timer = new Timer();
        Random rnd = new Random();

        /// <summary>
        /// Maps lowercase characters to on-screen key buttons; BuildKeyboard fills it and
        /// HighlightKey looks up pressed keys in it.
        /// </summary>
        Dictionary<char, Button> keyButtons = new Dictionary<char, Button>();

        ComboBox cmbRow, cmbTime;
        Button btnStart, btnSubmit, btnExport;
        TextBox txtTarget, txtInput;
        Label lblResult, lblTime;
        PictureBox leftHand, rightHand;
        PictureBox dotL1, dotL2, dotL3, dotL4, dotL5;
        PictureBox dotR1, dotR2, dotR3, dotR4, dotR5;
        Common Com = new Common();
        DefaultLoader Con = new DefaultLoader();


        /// <summary>
        /// typed counts every key press in the input box, errors counts those that did not match
        /// current, and timeLeft is the remaining seconds.
        /// </summary>
        int typed, errors, timeLeft;
        /// <summary>
        /// The lowercase letter or space the user must type next, set by NextChar.
        /// </summary>
        char current;

        protected override void Dispose(bool disposing)
        {
            // This timer is not part of components, so it has to be disposed separately here.
            if (disposing) timer.Dispose();
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // FirstPractise
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(441, 299);
            this.KeyPreview = true;
            this.Name = "FirstPractise";
            this.Text = "FirstPractise";
            this.Load += new System.EventHandler(this.FirstPractise_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FirstPractise_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstPractise_KeyDown);
            this.ResumeLayout(false);
        }

        #region Helper Method

        /// <summary>
        /// Both designer blocks set a client size, so the size given below has to come after them
        /// to take effect.
        /// </summary>
        public FirstPractise()
        {
            InitializeComponent();
            InitializeComponent1();

            this.Text = "Typing Pilot";
            this.ClientSize = new Size(1200, 780);

            BuildTop();
            BuildText();
            BuildHands();
            BuildKeyboard();
            BuildResult();

            // The timers must be wired after the Build methods, because the handlers use lblTime
            // and the other controls.
            timer.Interval = 1000;
            timer.Tick += (s, e) =>
            {
                // One tick per second: for example, timeLeft 65 becomes 64 and shows "1 : 4";
                // seconds are not zero-padded.
                timeLeft--;
                int min = timeLeft / 60, sec = timeLeft % 60;
                lblTime.Text = min + " : " + sec.ToString();
                if (timeLeft <= 0) EndTest();
            };
        }

        void BuildTop()
        {
            // Choose-only lists: Mono's editable list loses its choice on Esc.
            cmbRow = new ComboBox { Location = new Point(20, 20), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbRow.Items.AddRange(new object[] { "Top Row", "Home Row", "Bottom Row", "All Keys" });
            // Index 1 is Home Row; KeySource maps each index to its letter set.
            cmbRow.SelectedIndex = 1;

            cmbTime = new ComboBox { Location = new Point(170, 20), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbTime.Items.AddRange(new object[] { "1", "5", "10", "20" });
            // The time is in minutes; StartTest and EndTest both parse this text and multiply by
            // 60.
            cmbTime.SelectedIndex = 1;

            btnStart = new Button { Text = "Start", Location = new Point(270, 18) };
            btnSubmit = new Button { Text = "Submit", Location = new Point(340, 18) };
            btnExport = new Button { Text = "Export", Location = new Point(420, 18) };

            lblTime = new Label
            {
                Text = "00:00",
                Location = new Point(500, 20),
                Width = 100,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };

            btnStart.Click += (s, e) => StartTest();
            // Submit calls EndTest, which does nothing when no test is running.
            btnSubmit.Click += (s, e) => EndTest();
            btnExport.Click += (s, e) => ExportResult();

            Controls.AddRange(new Control[] { cmbRow, cmbTime, btnStart, btnSubmit, btnExport, lblTime });
        }

        /// <summary>
        /// Saves three lines: a title, the current local time and whatever the result label shows
        /// at that moment.
        /// </summary>
        void ExportResult()
        {
            try
            {
                SaveFileDialog myDialog = new SaveFileDialog();
                myDialog.Filter = "Text Files (*.txt)|*.txt";
                myDialog.Title = "Save Result File";
                myDialog.FileName = "Result.txt";

                if (myDialog.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllText(myDialog.FileName, "Typing Pilot " +
                                                            "\n Date & Time --> " + System.DateTime.Now +
                                                            "\n Result --> " + lblResult.Text);

                    MessageBox.Show("File saved successfully!");
                }
                // This line runs only when nothing above it threw; errors show the full exception
                // text in a message box.
                myDialog.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// The target box is read-only and only shows the prompt; the user types in the input box
        /// below it.
        /// </summary>
        void BuildText()
        {
            txtTarget = new TextBox
            {
                Location = new Point(20, 50),
                Width = 1150,
                Font = new Font("Consolas", 16),
                ReadOnly = true
            };

            txtInput = new TextBox
            {
                Location = new Point(20, 95),
                Width = 1150,
                Font = new Font("Consolas", 16)
            };

            // Every character typed into the input box goes to InputKey for scoring.
            txtInput.KeyPress += InputKey;
            Controls.AddRange(new Control[] { txtTarget, txtInput });
        }

        /// <summary>
        /// The hand images size themselves; the dots start hidden, and HighlightFinger shows the
        /// dot for the finger that types the current key.
        /// </summary>
        void BuildHands()
        {
            leftHand = new PictureBox
            {
                Image = Typing_Pilot.Properties.Resources.left,
                Location = new Point(20, 150),
                SizeMode = PictureBoxSizeMode.AutoSize
            };

            rightHand = new PictureBox
            {
                Image = Typing_Pilot.Properties.Resources.right,
                Location = new Point(760, 150),
                SizeMode = PictureBoxSizeMode.AutoSize
            };

            // Dot created but hidden (reference only)
            dotL1 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(50, 135), Size = new Size(14, 14), Visible = false };
            dotL2 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(85, 135), Size = new Size(14, 14), Visible = false };
            dotL3 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(120, 135), Size = new Size(14, 14), Visible = false };
            dotL4 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(150, 135), Size = new Size(14, 14), Visible = false };
            dotL5 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(180, 135), Size = new Size(14, 14), Visible = false };

            dotR1 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(930, 135), Size = new Size(14, 14), Visible = false };
            dotR2 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(890, 135), Size = new Size(14, 14), Visible = false };
            dotR3 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(850, 135), Size = new Size(14, 14), Visible = false };
            dotR4 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(815, 135), Size = new Size(14, 14), Visible = false };
            dotR5 = new PictureBox { Image = Typing_Pilot.Properties.Resources.dot, Location = new Point(780, 135), Size = new Size(14, 14), Visible = false };

            Controls.AddRange(new Control[]
            {
        leftHand, rightHand,
        dotL1, dotL2, dotL3, dotL4, dotL5,
        dotR1, dotR2, dotR3, dotR4, dotR5
            });
        }
        /// <summary>
        /// Each row starts at the same x, and keys and rows are 48 pixels apart (42 plus a 6 gap):
        /// Q sits at (300, 408), W at (348, 408), and the Z row begins at y 504.
        /// </summary>
        void BuildKeyboard()
        {
            int startX = 300;
            int startY = 360;
            int w = 42, h = 42, gap = 6;

            string[] rows = { "1234567890", "QWERTYUIOP", "ASDFGHJKL", "ZXCVBNM" };
            int y = startY;

            foreach (var row in rows)
            {
                int x = startX;
                foreach (char ch in row)
                {
                    Button b = new Button
                    {
                        Text = ch.ToString(),
                        Size = new Size(w, h),
                        Location = new Point(x, y)
                    };
                    Controls.Add(b);
                    // Keys are stored in lowercase, because HighlightKey lowers the pressed
                    // character before looking it up; digits are unchanged.
                    keyButtons[char.ToLower(ch)] = b;

                    x += w + gap;
                }
                y += h + gap;
            }

            // ENTER key
            Button btnEnter = new Button
            {
                Text = "ENTER",
                Size = new Size(90, h),
                Location = new Point(
                    startX + (w + gap) * 10,   // after '0'
                    startY + (h + gap) * 2     // home row
                )
            };
            // ENTER lands at (780, 456), to the right of the A row, and is never added to
            // keyButtons, so it never flashes.
            Controls.Add(btnEnter);

            // SPACE key
            Button btnSpace = new Button
            {
                Text = "SPACE",
                Size = new Size(320, h),
                Location = new Point(
                    startX + (w * 2),
                    startY + (h + gap) * 4     // below the bottom row
                )
            };
            // SPACE lands at (384, 552), one row-step below the Z row.
            Controls.Add(btnSpace);
            // Registered under ' ' so that a typed space can flash this button.
            keyButtons[' '] = btnSpace;
        }
        void BuildResult()
        {
            // Placed on the toolbar line, to the right of the time label.
            lblResult = new Label
            {
                Location = new Point(550, 20),
                Width = 1500,
                Font = new Font("Segoe UI", 10, FontStyle.Bold)
            };
            Controls.Add(lblResult);
        }
        #endregion

        #region Keys

        /// <summary>
        /// Only "All Keys" includes a space, so SPACE prompts appear only in that mode.
        /// </summary>
        string KeySource()
        {
            if (cmbRow.SelectedIndex == 0) return "qwertyuiop";
            if (cmbRow.SelectedIndex == 1) return "asdfghjkl";
            if (cmbRow.SelectedIndex == 2) return "zxcvbnm";
            return "abcdefghijklmnopqrstuvwxyz ";
        }
        #endregion
        #region TimerFunction

        /// <summary>
        /// Counters and timeLeft are reset before the timer starts, so the first tick counts down
        /// from the full time.
        /// </summary>
        void StartTest()
        {
            typed = errors = 0;
            txtInput.Enabled = true;
            txtInput.Focus();            // cursor will appear here
            txtInput.Clear();            // always empty
            lblResult.Text = "";
            timeLeft = int.Parse(cmbTime.Text) * 60;
            timer.Start();
            NextChar();

            // The lists are locked while the test runs, because EndTest reads cmbTime again to
            // work out the elapsed time.
            cmbRow.Enabled = cmbTime.Enabled = false;
        }

        void EndTest()
        {
            // Submit outside a running test changes nothing.
            if (!timer.Enabled) return;
            // Stopping first keeps a late tick from calling EndTest a second time.
            timer.Stop();

            // For example, a 5-minute test submitted with 270 seconds left gives 30 elapsed
            // seconds, so min is 0.5, and 40 presses give 40 / 5 / 0.5 = 16 WPM.
            double min = Math.Max(1, int.Parse(cmbTime.Text) * 60 - timeLeft) / 60.0;
            // Divides by the minutes the clock has run, at least one second, so an early Submit is
            // scored on the time used. Five key presses make one word: 250 presses in a full 5
            // minute test give 10 WPM.
            int wpm = (int)(typed / 5.0 / min);
            // The result is truncated: 50 presses with 3 errors give 94; with no presses at all
            // accuracy is reported as 100.
            int accuracy = typed == 0 ? 100 : (int)((typed - errors) * 100.0 / typed);

            lblResult.Text = " Typed Keys: " + typed + " Errors: " + errors + " WPM: " + wpm + " Accuracy: " + accuracy + " %";

            cmbRow.Enabled = cmbTime.Enabled = true;

            // Disabling the input stops further InputKey calls until the next Start.
            txtInput.Enabled = false;
        }
        #endregion
        #region Main 

        /// <summary>
        /// Picks a character uniformly from the current row set, shows it in upper case (or as
        /// SPACE), and moves the finger dot to it.
        /// </summary>
        void NextChar()
        {
            string src = KeySource();
            current = src[rnd.Next(src.Length)];
            txtTarget.Text = current == ' ' ? "Type : SPACE" : "Type : " + current.ToString().ToUpper();
            HighlightFinger(current);
        }

        /// <summary>
        /// Each KeyPress counts as one typed key, including control characters such as Backspace,
        /// which never match current.
        /// </summary>
        void InputKey(object s, KeyPressEventArgs e)
        {
            typed++;

            // The comparison ignores case, so typing 'A' matches a current 'a'.
            bool ok =
                current == ' ' && e.KeyChar == ' '
                ? true
                : char.ToLower(e.KeyChar) == current;

            if (!ok) errors++;

            // The key actually pressed is flashed, so a wrong key lights up red rather than the
            // target key.
            HighlightKey(e.KeyChar, ok);
            NextChar();
        }
        #endregion
        #region KeyHighlight

        /// <summary>
        /// Characters with no button in keyButtons, such as punctuation, are ignored. Each press
        /// starts its own 200 ms one-shot timer, which restores the default colour and then stops
        /// and disposes itself.
        /// </summary>
        void HighlightKey(char ch, bool ok)
        {
            ch = char.ToLower(ch);

            if (!keyButtons.ContainsKey(ch))
                return;

            Button btn = keyButtons[ch];
            btn.BackColor = ok ? Color.LightGreen : Color.Red;

            Timer t = new Timer();
            t.Interval = 200;
            t.Tick += (s, e) =>
            {
                btn.BackColor = SystemColors.Control;
                t.Stop();
                t.Dispose();
            };
            t.Start();
        }

        /// <summary>
        /// All dots are hidden first, so at most one dot is visible; space and digits match no
        /// branch and leave every dot hidden.
        /// </summary>
        void HighlightFinger(char ch)
        {
            dotL1.Visible = dotL2.Visible = dotL3.Visible = dotL4.Visible = dotL5.Visible = false;
            dotR1.Visible = dotR2.Visible = dotR3.Visible = dotR4.Visible = dotR5.Visible = false;

            // LEFT HAND
            if (ch == 'q' || ch == 'a' || ch == 'z') dotL1.Visible = true;
            else if (ch == 'w' || ch == 's' || ch == 'x') dotL2.Visible = true;
            else if (ch == 'e' || ch == 'd' || ch == 'c') dotL3.Visible = true;
            else if (ch == 'r' || ch == 'f' || ch == 'v') dotL4.Visible = true;
            else if (ch == 't' || ch == 'g' || ch == 'b') dotL5.Visible = true;

            // RIGHT HAND
            if (ch == 'p' || ch == ';' || ch == '.') dotR1.Visible = true;
            else if (ch == 'o' || ch == 'l' || ch == ',') dotR2.Visible = true;
            else if (ch == 'i' || ch == 'k') dotR3.Visible = true;
            else if (ch == 'u' || ch == 'j' || ch == 'm') dotR4.Visible = true;
            else if (ch == 'y' || ch == 'h' || ch == 'n') dotR5.Visible = true;
        }
        #endregion

        /// <summary>
        /// A second designer block; the constructor overwrites its client size afterwards.
        /// </summary>
        private void InitializeComponent1()
        {
            this.SuspendLayout();
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Name = "MainForm";
            this.Load += new System.EventHandler(this.FirstPractise_Load);
            this.ResumeLayout(false);
        }

        private void FirstPractise_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// KeyPreview is on, so the form sees Escape even while a text box has focus.
        /// </summary>
        private void FirstPractise_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    // A reply of "1" closes the form; any other reply leaves it open.
                    string Res = MsgBox.ShowBox("Are You Sure Want to Exit?");

                    if (Res == "1")
                    {
                        this.Close();
                        this.Dispose();

                    }
                    else if (Res == "2")
                    {
                        //do nothing
                    }
                }
            }
            catch
            {
                // Any exception from the dialog or from closing is ignored, and the form stays as
                // it is.
                return;
            }
        }
        private void FirstPractise_Paint(object sender, PaintEventArgs e)
        {
            // The border is redrawn on every paint through the shared Common helper.
            Com.DesignBorder(this, e);
        }
    }
}
