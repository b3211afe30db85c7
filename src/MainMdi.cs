using System.Windows.Forms;

namespace Typing_Pilot
{
    /// <summary>
    /// Main window: an MDI container whose menu opens the practice windows as its children, and
    /// whose tool strip holds the learner's name that Keyboard2 names its history file after.
    /// </summary>
    public class MainMdi : Form
    {
        MenuStrip menuStrip1;
        ToolStrip toolStrip1;
        ToolStripTextBox toolStripTextBox1;

        public MainMdi()
        {
            this.Text = "Typing Pilot";
            this.IsMdiContainer = true;
            this.ClientSize = new System.Drawing.Size(1200, 820);
            this.WindowState = FormWindowState.Maximized;

            menuStrip1 = new MenuStrip();
            menuStrip1.Items.Add("Key Drill", null, (s, e) => OpenChild(new FirstPractise()));
            menuStrip1.Items.Add("Word Test", null, (s, e) => OpenChild(new Keyboard2()));

            toolStripTextBox1 = new ToolStripTextBox { Name = "toolStripTextBox1" };
            // Mono sizes an empty tool strip text box to no width at all.
            toolStripTextBox1.TextBox.MinimumSize = new System.Drawing.Size(150, 0);
            toolStrip1 = new ToolStrip();
            toolStrip1.Items.Add(new ToolStripLabel("Name :"));
            toolStrip1.Items.Add(toolStripTextBox1);

            // The tool strip is added first so the menu docks above it.
            Controls.Add(toolStrip1);
            Controls.Add(menuStrip1);
            this.MainMenuStrip = menuStrip1;
        }

        /// <summary>
        /// The learner's name typed in the tool strip; empty when none is typed.
        /// </summary>
        public string ToolStripTextValue1
        {
            get { return toolStripTextBox1.Text; }
        }

        void OpenChild(Form child)
        {
            child.MdiParent = this;
            child.Show();
        }
    }
}
