/*
 * Drives the program's real windows inside the test process: opens the MDI main window, opens
 * practice windows from its menu, feeds key messages straight into controls' WndProc, and reads or
 * sets their private fields by reflection. Modal boxes are answered by a Windows Forms timer,
 * which ticks on the UI thread and so keeps firing inside the message loop that ShowDialog runs;
 * the timer must therefore be started before the call that opens the box. InTempDirectory gives
 * each test its own working directory, and xUnit disposes the test class instance after each test,
 * which restores and deletes that directory.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Typing_Pilot;
using Xunit;

// The windows share one message loop per thread and Application.OpenForms: run one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TypingPilot.Tests
{
    /// <summary>
    /// Runs each test in a fresh working directory, where Common's Windows paths land as file names.
    /// </summary>
    public abstract class InTempDirectory : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the working
        /// directory before it is changed.
        /// </summary>
        readonly string previous = Environment.CurrentDirectory;
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, so each test instance gets a
        /// distinct folder name.
        /// </summary>
        protected readonly string Dir = Path.Combine(Path.GetTempPath(), "tp-" + Guid.NewGuid().ToString("N"));

        protected InTempDirectory()
        {
            Directory.CreateDirectory(Dir);
            Environment.CurrentDirectory = Dir;
        }

        public void Dispose()
        {
            // The old directory is restored first so the folder is no longer the current directory
            // when it is deleted with all its contents.
            Environment.CurrentDirectory = previous;
            Directory.Delete(Dir, true);
        }
    }

    public class WindowTests : InTempDirectory
    {
        const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102;

        /// <summary>
        /// GetField sees only fields declared on the runtime type itself; a missing or renamed
        /// field gives null and the call throws, failing the test.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
        }

        static IEnumerable<Control> All(Control c)
        {
            // Depth-first: each control comes before its own descendants, and the root itself is
            // not included.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        static void Click(Control form, string text)
        {
            // First throws when no button anywhere in the tree has that text.
            All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>Sends a key message to the control as the window system would.</summary>
        static void Send(Control c, int msg, int key)
        {
            // wParam carries the key code or character and lParam is zero; reading Handle creates
            // the window if needed, and calling WndProc directly handles the message at once
            // instead of queueing it.
            Message m = Message.Create(c.Handle, msg, (IntPtr)key, IntPtr.Zero);
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { m });
        }

        static void Type(Control c, string text)
        {
            // Only WM_CHAR is sent, so each character arrives as a key press without a key-down
            // message.
            foreach (char ch in text) Send(c, WM_CHAR, ch);
        }

        /// <summary>
        /// From a timer, clicks the button of the first modal window that shows it, or of every one
        /// until the timer is stopped.
        /// </summary>
        static Timer Answer(string button, Action<Form> before = null, bool every = false)
        {
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The list is copied because clicking can close a form and change OpenForms while
                // it is being walked.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    Button b = All(f).OfType<Button>().FirstOrDefault(x => x.Text == button && x.Visible);
                    // Non-modal forms are skipped, so a button with the same text on an MDI child
                    // or the main window is never clicked.
                    if (b == null || !f.Modal) continue;
                    if (!every) timer.Stop();
                    if (before != null) before(f);
                    b.PerformClick();
                    // At most one button is clicked per tick, even when every is set.
                    return;
                }
            };
            timer.Start();
            return timer;
        }

        static MainMdi OpenMain(string name = "")
        {
            MainMdi mdi = new MainMdi();
            mdi.Show();
            // Single fails unless the tool strips hold exactly one text box; the name typed here
            // names the history file, as "Ann" gives AnnKB2.txt in the word test.
            mdi.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripTextBox>()).Single().Text = name;
            return mdi;
        }

        static T Open<T>(MainMdi mdi, string menu) where T : Form
        {
            mdi.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == menu).PerformClick();
            // Lets pending window messages from opening the child be handled before MdiChildren is
            // read.
            Application.DoEvents();
            return mdi.MdiChildren.OfType<T>().Single();
        }

        static Form Start(MainMdi mdi, string menu)
        {
            Form form = Open<Form>(mdi, menu);
            Click(form, "Start");
            return form;
        }

        [Fact]
        public void MainWindowMenuOpensBothPracticeWindowsAsChildren()
        {
            using (MainMdi mdi = OpenMain())
            {
                Assert.True(mdi.IsMdiContainer);
                Assert.Same(mdi, Open<FirstPractise>(mdi, "Key Drill").MdiParent);
                Assert.Same(mdi, Open<Keyboard2>(mdi, "Word Test").MdiParent);
            }
        }

        [Fact]
        public void KeyDrillCountsRightAndWrongPresses()
        {
            using (MainMdi mdi = OpenMain())
            {
                FirstPractise drill = Open<FirstPractise>(mdi, "Key Drill");
                Type(Field<ComboBox>(drill, "cmbTime"), "x"); // the time list takes no typed text
                Click(drill, "Start");
                TextBox input = Field<TextBox>(drill, "txtInput");
                char current = Field<char>(drill, "current");
                // The target shows a space as "SPACE" and any other key in upper case.
                Assert.Equal(current == ' ' ? "Type : SPACE" : "Type : " + char.ToUpper(current), Field<TextBox>(drill, "txtTarget").Text);
                // Every home row key has its finger's dot, and only one dot shows.
                Assert.Single(new[] { "dotL1", "dotL2", "dotL3", "dotL4", "dotL5", "dotR1", "dotR2", "dotR3", "dotR4", "dotR5" }.Where(d => Field<PictureBox>(drill, d).Visible));

                Type(input, current.ToString());
                Dictionary<char, Button> keys = Field<Dictionary<char, Button>>(drill, "keyButtons");
                Assert.Equal(Color.LightGreen, keys[current].BackColor);
                Type(input, "1"); // digits are never a target
                Assert.Equal(Color.Red, keys['1'].BackColor);
                SetField(drill, "timeLeft", 288); // 12 seconds used: 2 presses are 2 WPM
                Click(drill, "Submit");

                // One wrong press out of two gives the 50 % accuracy.
                Assert.Equal(" Typed Keys: 2 Errors: 1 WPM: 2 Accuracy: 50 %", Field<Label>(drill, "lblResult").Text);
                Assert.False(input.Enabled);
            }
        }

        [Fact]
        public void WordTestScoresWordsAndWritesTheNamedHistory()
        {
            using (MainMdi mdi = OpenMain("Ann"))
            {
                Keyboard2 test = Open<Keyboard2>(mdi, "Word Test");
                Type(Field<ComboBox>(test, "cmbTime"), "x");
                Click(test, "Start");
                TextBox input = Field<TextBox>(test, "txtInput");
                string word = Field<string>(test, "currentWord");
                Assert.Equal(word, Field<TextBox>(test, "txtTarget").Text);

                Dictionary<char, Button> keys = Field<Dictionary<char, Button>>(test, "keyButtons");
                // The first correct letter already turns its key light green, before the word is
                // finished.
                Type(input, word.Substring(0, 1));
                Assert.Equal(Color.LightGreen, keys[word[0]].BackColor);
                Type(input, word.Substring(1) + " ");
                // After the space ends the correct word, "x" followed by a space makes a second,
                // wrong word.
                Type(input, "x");
                Assert.Equal(Color.Red, keys['x'].BackColor);
                Type(input, " ");
                SetField(test, "timeLeft", 240); // one minute used
                Click(test, "Submit");

                // Two words in the one minute used give a gross WPM of 2.00; taking off the one
                // wrong word gives a net of 1.00, and 1 right out of 2 gives 50.00%.
                Assert.Equal("Total Words: 2 | Wrong Words: 1 | Gross WPM: 2.00 | Net WPM: 1.00 | Accuracy: 50.00%", Field<Label>(test, "lblResult").Text);
                Assert.False(input.Enabled);
                string history = Common.getHistory("AnnKB2.txt");
                Assert.StartsWith("Top | Total Words: 2 | Wrong Words: 1", history);
                // Only one history line is written for one submit.
                Assert.Single(history.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        [Fact]
        public void WordTestWithNoNameWritesNoHistory()
        {
            using (MainMdi mdi = OpenMain())
            {
                Keyboard2 test = Open<Keyboard2>(mdi, "Word Test");
                Click(test, "Start");
                Click(test, "Submit");
                // With an empty name, submitting creates no file at all in the working directory.
                Assert.Empty(Directory.GetFiles(Dir));
            }
        }

        [Theory]
        [InlineData("Key Drill")]
        [InlineData("Word Test")]
        public void ClockReachingZeroEndsTheTest(string menu)
        {
            using (MainMdi mdi = OpenMain())
            {
                Form form = Start(mdi, menu);
                // One second is left so the window's own clock reaches zero; the loop keeps
                // messages flowing until the input is disabled or five seconds have passed.
                SetField(form, "timeLeft", 1);
                DateTime until = DateTime.Now.AddSeconds(5);
                while (Field<TextBox>(form, "txtInput").Enabled && DateTime.Now < until) Application.DoEvents();

                Assert.False(Field<TextBox>(form, "txtInput").Enabled);
                Assert.Equal("0 : 0", Field<Label>(form, "lblTime").Text);
                Assert.NotEqual("", Field<Label>(form, "lblResult").Text);
            }
        }

        [Fact]
        public void WithoutAValidLicenceTheWordTestIsADemo()
        {
            string licence = @"C:\Users\Public\Public Data\Typing Pilot\TPLicence.txt";
            // The first pass has no licence file; the second writes one that does not decrypt, and
            // both must fall back to demo mode.
            foreach (bool fileThatDoesNotDecrypt in new[] { false, true })
            {
                if (fileThatDoesNotDecrypt) File.WriteAllText(licence, "not a licence");
                Assert.Equal(0, Common.islicenceValid());
                Assert.Equal("Demo Version", Common.licenceValiddate());
                using (Keyboard2 test = new Keyboard2())
                {
                    // In demo mode the time list offers only "1" and "5".
                    Assert.Equal(new object[] { "1", "5" }, Field<ComboBox>(test, "cmbTime").Items.Cast<object>());
                }
            }
        }

        [Theory]
        [InlineData("Key Drill")]
        [InlineData("Word Test")]
        public void EscAsksBeforeClosingAndTheBorderIsPainted(string menu)
        {
            using (MainMdi mdi = OpenMain())
            {
                // Esc in the row list asks once, and after No the test still uses the chosen row.
                Form form = Open<Form>(mdi, menu);
                int asked = 0;
                Timer no = Answer("No", box => asked++, every: true);
                // Esc arrives as both a key-down and a character message, and the counting timer
                // must still see only one question.
                foreach (int msg in new[] { WM_KEYDOWN, WM_CHAR }) Send(Field<ComboBox>(form, "cmbRow"), msg, (int)Keys.Escape);
                // The timer answers every box, so it is stopped here to keep it from answering
                // boxes later in the test.
                no.Stop();
                Assert.Equal(1, asked);
                Click(form, "Start");
                if (form is Keyboard2)
                    Assert.Contains(Field<string>(form, "currentWord"), Field<Dictionary<string, List<string>>>(form, "wordSets")["Top"]);
                else
                    Assert.Equal("asdfghjkl", form.GetType().GetMethod("KeySource", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null));

                TextBox input = Field<TextBox>(form, "txtInput");

                using (Bitmap bmp = new Bitmap(100, 100))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 100, 100)) });
                    // Colours are compared by ToArgb because Color equality also compares names,
                    // and a pixel read from a bitmap has none.
                    Assert.Equal(Color.FromArgb(0, 153, 153).ToArgb(), bmp.GetPixel(5, 5).ToArgb());
                }

                // Armed before Send, because the question opens inside Send and blocks there until
                // the timer answers it.
                Answer("No");
                Send(input, WM_KEYDOWN, (int)Keys.Escape);
                Assert.False(form.IsDisposed);

                Answer("Yes");
                Send(input, WM_KEYDOWN, (int)Keys.Escape);
                // After Yes, the form is disposed and is no longer an MDI child of the main
                // window.
                Assert.True(form.IsDisposed);
                Assert.Empty(mdi.MdiChildren);
            }
        }

        [Theory]
        [InlineData("Key Drill")]
        [InlineData("Word Test")]
        public void ExportWritesTheResultToTheChosenFile(string menu)
        {
            using (MainMdi mdi = OpenMain())
            {
                Form form = Start(mdi, menu);
                Click(form, "Submit");
                string path = Path.Combine(Dir, "chosen.txt");
                // Mono's dialog opens in its last folder, or in the Desktop folder once that is gone,
                // and refuses to save while the folder it shows does not exist.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));

                // The first timer types the full path into the save dialog's file-name box before
                // pressing Save; the second answers the "OK" message that follows.
                Answer("Save", dialog => All(dialog).OfType<ComboBox>().First(c => c.Text == "Result.txt").Text = path);
                Answer("OK");
                Click(form, "Export");

                // The export file has three lines: a program-name header, the date and time, and
                // the text of the result label.
                string[] lines = File.ReadAllLines(path);
                Assert.Equal("Typing Pilot ", lines[0]);
                Assert.StartsWith(" Date & Time --> ", lines[1]);
                Assert.Equal(" Result --> " + Field<Label>(form, "lblResult").Text, lines[2]);
            }
        }
    }
}
