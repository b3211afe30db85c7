/*
 * Shared helpers for the forms: styling forms, grids and their nested controls with a theme font
 * read from a CSV file, showing coloured status messages, and closing forms on Escape. Reads and
 * appends comma-separated text files, either plain or with every line encrypted by a
 * password-based Rijndael scheme whose output carries its own salt and IV. A machine code built
 * from WMI hardware identifiers is compared with a decrypted licence file to decide whether the
 * licence holds and until when. History helpers append to and read text files in a public data
 * folder. Most methods swallow exceptions and return null, a fixed text or nothing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Linq;
using System.Management;

namespace Typing_Pilot
{
    /// <summary>
    /// Instance members style forms and need objcon for the caption; the static members are
    /// stateless helpers for files, encryption, licence and history.
    /// </summary>
    public class Common
    {
        /// <summary>
        /// Used as both the Rijndael block size and the key size in bits; Keysize / 8 = 32 bytes is
        /// also the length of the salt, the IV and the derived key, and the offsets Decrypt uses to
        /// split its input.
        /// </summary>
        private const int Keysize = 256;
        /// <summary>
        /// Key-derivation iteration count; Encrypt and Decrypt must use the same value, otherwise
        /// the rebuilt key differs and Decrypt returns null.
        /// </summary>
        private const int DerivationIterations = 1000;
        /// <summary>
        /// Supplies MessageTitle, which both form setup methods use as the window caption.
        /// </summary>
        connectionProvider objcon = new connectionProvider();
        public string projectName = "Typing Pilot";
        public string password = "<password>";
        /// <summary>
        /// Both folder paths end in a backslash, so a file name can be appended directly.
        /// </summary>
        public string FilesPath = @"D:\Test\";
        public string DataPath = @"D:\Data\Master\";
        //show message
        public void ShowMessage(string message, int color, Label lblMsg)
        {
            // Gives the label a fixed 400x20 box at (600, 5). Colour code 0 is red, 1 is green and
            // 2 is orange. Any other value keeps the label's previous background.
            try
            {
                lblMsg.Width = 400;
                lblMsg.Height = 20;
                lblMsg.AutoSize = false;
                lblMsg.Visible = true;
                lblMsg.ForeColor = Color.White;
                lblMsg.BorderStyle = BorderStyle.FixedSingle;
                lblMsg.Location = new Point(600, 5);
                if (color == 0)
                {
                    lblMsg.BackColor = Color.Red;
                }
                else if (color == 1)
                {
                    lblMsg.BackColor = Color.Green;
                }
                else if (color == 2)
                {
                    lblMsg.BackColor = Color.Orange;
                }
                // Text is set after all styling, so the message appears already in its final
                // colour.
                lblMsg.Text = message;
            }
            catch
            { }
        }
        /// <summary>
        /// Meant for a form's KeyDown handler. The setup methods turn on KeyPreview, so Escape
        /// reaches the form even when a child control has focus. The form is closed and then
        /// disposed, and every other key is ignored.
        /// </summary>
        public void SetFormShortcut(Form frm, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                frm.Close();
                frm.Dispose();
            }
        }
        /// <summary>
        /// Puts a 1000x20 teal title strip at the top-left corner. Both setup methods call this
        /// before their styling loop, so the new label is already in frm.Controls when the loop
        /// resets every top-level control's font to the system icon-title font.
        /// </summary>
        private void AddControl(Form frm, string FormText)
        {
            try
            {
                Label lblTitle = new Label();
                lblTitle.Name = "lblTitle";
                lblTitle.Text = FormText;
                lblTitle.AutoSize = false;
                lblTitle.Width = 1000;
                lblTitle.Height = 20;
                lblTitle.Font = new Font("Microsoft Sans Serif ", 12);
                // The same teal, (0,153,153), is used for the painted border and for the label
                // text in the ask-form style.
                lblTitle.BackColor = System.Drawing.Color.FromArgb(0, 153, 153);
                lblTitle.ForeColor = System.Drawing.Color.White;
                lblTitle.Left = 0;
                lblTitle.Top = 0;
                lblTitle.Location = new System.Drawing.Point(0, 0);
                frm.Controls.Add(lblTitle);
            }
            catch
            { }
        }
        /// <summary>
        /// For a Paint handler. It strokes a rectangle the size of the form with a 39-pixel pen.
        /// The stroke is centred on the edge, so only about half of it, roughly 19 pixels, shows
        /// inside the form as a band.
        /// </summary>
        public void DesignBorder(Form frm, PaintEventArgs e)
        {
            try
            {
                int formWidth = frm.Width;
                int formHeight = frm.Height;
                // The pen is disposed after each paint, so every repaint creates a new one.
                using (Pen aPen = new Pen(Color.FromArgb(0, 153, 153), 39))
                    e.Graphics.DrawRectangle(aPen, 0, 0, formWidth, formHeight);
            }
            catch
            { }
        }
        /// <summary>
        /// Makes a borderless 500x600 pick-list popup at (250, 25) around a read-only grid with
        /// single full-row selection, then restyles controls. The styling reaches only two levels:
        /// the direct children of each top-level container, and the children of a TableLayoutPanel
        /// among them. Deeper controls keep their own look. Top-level controls, including the title
        /// strip and the grid if it sits on the form, get only the icon-title font.
        /// </summary>
        public void SetAskFormCommon(Form frm, string FormText, DataGridView dgv)
        {
            try
            {
                // The title strip is added first, so it is part of the control walk below.
                AddControl(frm, FormText);
                dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;
                dgv.ReadOnly = true;
                dgv.BorderStyle = BorderStyle.None;
                dgv.BackgroundColor = Color.FromArgb(204,255,255);
                dgv.DefaultCellStyle.BackColor = Color.FromArgb(204, 255, 255);
                dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                dgv.MultiSelect = false;
                // With column and row headers hidden, the grid shows only its data cells.
                dgv.ColumnHeadersVisible = false;
                dgv.RowHeadersVisible = false;
                dgv.Location = new System.Drawing.Point(20, 20);
                frm.Text = objcon.MessageTitle;
                frm.ControlBox = false;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.BackColor = Color.FromArgb(204, 255, 255);
                frm.Width = 500;
                frm.Height = 600;
                frm.StartPosition = FormStartPosition.Manual;
                frm.Location = new System.Drawing.Point(250, 25);
                // Lets SetFormShortcut receive Escape before the focused control does.
                frm.KeyPreview = true;
                // The theme file's first data row, after its header line, gives the font name in
                // field 0 and the size in field 1. If the file is missing or unreadable,
                // ReadFromFile returns null and the defaults of 12 points and the built-in font
                // name stay. A file with only a header row makes Rows[0] throw, and the outer
                // catch then ends the method before any control is restyled.
                DataTable dt = ReadFromFile(@"D:\Trial\AccountPro\AccountPro\Theme\Dfs.csv");
                float size = 12;
                string fntName = "Microsoft Sans Serif";
                if (dt != null)
                {
                    fntName = dt.Rows[0][0].ToString();
                    // For example, a data row whose second field is 11 makes all the restyled text
                    // 11 points.
                    size = float.Parse(dt.Rows[0][1].ToString());
                }
                // The walk covers each top-level control, then its direct children. The type
                // checks are independent ifs, but a control matches only one of them.
                foreach (Control c in frm.Controls)
                {
                    c.Font = System.Drawing.SystemFonts.IconTitleFont;
                    if (c.HasChildren)
                    {
                        foreach (Control c1 in c.Controls)
                        {
                            if (c1 is TextBox)
                            {
                                (c1 as TextBox).BorderStyle = BorderStyle.FixedSingle;
                                (c1 as TextBox).Font = new System.Drawing.Font(fntName, size);
                                (c1 as TextBox).Width = 200;
                            }
                            if (c1 is Button)
                            {
                                (c1 as Button).FlatStyle = FlatStyle.Flat;
                                (c1 as Button).Width = 120;
                                (c1 as Button).Height = 30;
                                (c1 as Button).Font = new System.Drawing.Font(fntName, size);
                            }
                            // Labels in this popup get teal text, a 200-pixel width and TabIndex
                            // 0.
                            if (c1 is Label)
                            {
                                (c1 as Label).Font = new System.Drawing.Font(fntName, size);
                                (c1 as Label).Width = 200;
                                (c1 as Label).ForeColor = Color.FromArgb(0, 153, 153);
                                (c1 as Label).TabIndex = 0;
                            }
                            // Controls inside a TableLayoutPanel get a separate look: borderless
                            // pale-yellow text boxes and popup-style combo boxes.
                            if (c1 is TableLayoutPanel)
                            {
                                foreach (Control c2 in c1.Controls)
                                {
                                    if (c2 is Label)
                                    {
                                        (c2 as Label).Font = new System.Drawing.Font(fntName, size);
                                        (c2 as Label).Width = 200;
                                        (c2 as Label).ForeColor = Color.FromArgb(0, 153, 153);
                                        (c2 as Label).TabIndex = 0;
                                    }
                                    if (c2 is TextBox)
                                    {
                                        (c2 as TextBox).BorderStyle = BorderStyle.None;
                                        (c2 as TextBox).BackColor = Color.FromArgb(255,255,153);
                                        (c2 as TextBox).ForeColor = Color.FromArgb(0,153,100);
                                        (c2 as TextBox).Font = new System.Drawing.Font(fntName, size);
                                        (c2 as TextBox).Width = 200;
                                    }
                                    if (c2 is Button)
                                    {
                                        (c2 as Button).FlatStyle = FlatStyle.Flat;
                                        (c2 as Button).Width = 120;
                                        (c2 as Button).Height = 30;
                                        (c2 as Button).Font = new System.Drawing.Font(fntName, size);
                                    }
                                    // Combo boxes use a font 4 points smaller, so a size of 12
                                    // gives 8 points. A theme size of 4 or less gives a
                                    // non-positive size, the Font constructor throws, and the
                                    // catch stops the rest of the styling.
                                    if (c2 is ComboBox)
                                    {
                                        (c2 as ComboBox).FlatStyle = FlatStyle.Popup;
                                        (c2 as ComboBox).Width = 200;
                                        (c2 as ComboBox).BackColor = Color.FromArgb(255, 255, 170);
                                        (c2 as ComboBox).ForeColor = Color.FromArgb(0, 153, 153);
                                        (c2 as ComboBox).Font = new System.Drawing.Font(fntName, size - 4);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Sets up a main form: white, borderless, pinned at (0, 0) and left at its designed size.
        /// It uses the same two-level walk as SetAskFormCommon, but the default font size is 10.
        /// Combo boxes directly in a container are teal with white text. Labels inside a
        /// TableLayoutPanel are not restyled here.
        /// </summary>
        public void SetFormCommon(Form frm, string FormText)
        {
            try
            {
                AddControl(frm, FormText);
                frm.Text = objcon.MessageTitle;
                frm.ControlBox = false;
                frm.FormBorderStyle = FormBorderStyle.None;
                frm.BackColor = Color.FromArgb(255, 255, 255);
                frm.StartPosition = FormStartPosition.Manual;
                frm.Location = new System.Drawing.Point(0, 0);
                frm.KeyPreview = true;
                // Same theme-file rule as in SetAskFormCommon: null keeps the defaults, and a
                // header-only file aborts the styling through the catch.
                DataTable dt = ReadFromFile(@"D:\Trial\AccountPro\AccountPro\Theme\Dfs.csv");
                float size = 10;
                string fntName = "Microsoft Sans Serif";
                if (dt != null)
                {
                    fntName = dt.Rows[0][0].ToString();
                    size = float.Parse(dt.Rows[0][1].ToString());
                }
                foreach (Control c in frm.Controls)
                {
                    c.Font = System.Drawing.SystemFonts.IconTitleFont;
                    if (c.HasChildren)
                    {
                        foreach (Control c1 in c.Controls)
                        {
                            if (c1 is TextBox)
                            {
                                (c1 as TextBox).BorderStyle = BorderStyle.FixedSingle;
                                (c1 as TextBox).Font = new System.Drawing.Font(fntName, size);
                                (c1 as TextBox).Width = 200;
                            }
                            // Buttons directly in a container are 100x27, while those inside a
                            // TableLayoutPanel get 120x30.
                            if (c1 is Button)
                            {
                                (c1 as Button).FlatStyle = FlatStyle.Flat;
                                (c1 as Button).Width = 100;
                                (c1 as Button).Height = 27;
                                (c1 as Button).Font = new System.Drawing.Font(fntName, size);
                            }
                            if (c1 is Label)
                            {
                                (c1 as Label).Font = new System.Drawing.Font(fntName, size);
                                (c1 as Label).Width = 200;
                                (c1 as Label).ForeColor = Color.Black;
                                (c1 as Label).TabIndex = 0;
                            }
                            if (c1 is ComboBox)
                            {
                                (c1 as ComboBox).Font = new System.Drawing.Font(fntName, size);
                                (c1 as ComboBox).Width = 120;
                                (c1 as ComboBox).ForeColor = Color.FromArgb(255, 255, 255);
                                (c1 as ComboBox).FlatStyle = FlatStyle.Flat;
                                (c1 as ComboBox).BackColor = Color.FromArgb(0, 153, 153);
                            }
                            if (c1 is TableLayoutPanel)
                            {
                                foreach (Control c2 in c1.Controls)
                                {
                                    if (c2 is TextBox)
                                    {
                                        (c2 as TextBox).BorderStyle = BorderStyle.None;
                                        (c2 as TextBox).BackColor = Color.FromArgb(255, 255, 153);
                                        (c2 as TextBox).ForeColor = Color.FromArgb(0, 153, 100);
                                        (c2 as TextBox).Font = new System.Drawing.Font(fntName, size);
                                        (c2 as TextBox).Width = 200;
                                    }
                                    if (c2 is Button)
                                    {
                                        (c2 as Button).FlatStyle = FlatStyle.Flat;
                                        (c2 as Button).Width = 120;
                                        (c2 as Button).Height = 30;
                                        (c2 as Button).Font = new System.Drawing.Font(fntName, size);
                                    }
                                    // The font is 4 points below the theme size here too, so the
                                    // same rule for non-positive sizes applies.
                                    if (c2 is ComboBox)
                                    {
                                        (c2 as ComboBox).FlatStyle = FlatStyle.Popup;
                                        (c2 as ComboBox).Width = 200;
                                        (c2 as ComboBox).BackColor = Color.FromArgb(255, 255, 170);
                                        (c2 as ComboBox).ForeColor = Color.FromArgb(0, 153, 153);
                                        (c2 as ComboBox).Font = new System.Drawing.Font(fntName, size - 4);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Turns a comma-separated file into a DataTable. The first line gives the column names,
        /// and each later line is split on every comma into those columns. Fields beyond the header
        /// count are dropped. A line with fewer fields throws, and the whole call returns null, as
        /// it does for a missing file or an empty one, where ReadLine gives null. For example,
        /// "Font,Size" followed by "A,12" gives one row with Font = A and Size = 12.
        /// </summary>
        public static DataTable ReadFromFile(string strFilePath)
        {
            try
            {
                if (System.IO.File.Exists(strFilePath))
                {
                    DataTable dt = new DataTable();
                    using (StreamReader sr = new StreamReader(strFilePath))
                    {
                        string[] headers = sr.ReadLine().Split(',');
                        foreach (string header in headers)
                        {
                            dt.Columns.Add(header);
                        }
                        while (!sr.EndOfStream)
                        {
                            string[] rows = sr.ReadLine().Split(',');
                            DataRow dr = dt.NewRow();
                            // The loop runs over headers.Length, so the header line alone sets how
                            // many fields each row must have.
                            for (int i = 0; i < headers.Length; i++)
                            {
                                dr[i] = rows[i];
                            }
                            dt.Rows.Add(dr);
                        }
                        sr.Close();
                    }
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Appends data as one line, creating the file if it does not exist. An existing file is
        /// opened in Append mode with FileShare.ReadWrite, so other handles already open on it for
        /// reading or writing do not block the append. Failures are silently ignored.
        /// </summary>
        public static void WriteToFile(string path, string data)
        {
            try
            {
                bool isExists = System.IO.File.Exists(path);
                if (!isExists)
                {
                    using (var tw = System.IO.File.CreateText(path))
                    {
                        tw.WriteLine(data);
                        tw.Flush();
                        tw.Close();
                    }
                }
                else
                {
                    System.IO.FileStream fs = System.IO.File.Open(path, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                    var tw = new System.IO.StreamWriter(fs);
                    tw.WriteLine(data);
                    tw.Flush();
                    tw.Close();
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Same as ReadFromFile, except every line, the header included, must be one Encrypt output
        /// made with KeyEncrypt. A line that fails to decrypt makes Decrypt return null, Split then
        /// throws, and the whole call returns null.
        /// </summary>
        public static DataTable ReadFromFileSecurity(string strFilePath)
        {
            try
            {
                if (System.IO.File.Exists(strFilePath))
                {
                    DataTable dt = new DataTable();
                    using (StreamReader sr = new StreamReader(strFilePath))
                    {
                        // Decryption happens per line, so the file must have been built one record
                        // per call, as WriteToFileSecurity does.
                        string[] headers = Decrypt(sr.ReadLine(),KeyEncrypt).Split(',');
                        foreach (string header in headers)
                        {
                            dt.Columns.Add(header);
                        }
                        while (!sr.EndOfStream)
                        {
                            string[] rows = Decrypt(sr.ReadLine(),KeyEncrypt).Split(',');
                            DataRow dr = dt.NewRow();
                            for (int i = 0; i < headers.Length; i++)
                            {
                                dr[i] = rows[i];
                            }
                            dt.Rows.Add(dr);
                        }
                        sr.Close();
                    }
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Encrypts data with KeyEncrypt into a single Base64 line and appends it, creating the
        /// file if needed. A record of several comma-separated fields must be passed as one string
        /// to become one row for ReadFromFileSecurity. A fresh salt and IV on every call mean the
        /// same data never produces the same line twice.
        /// </summary>
        public static void WriteToFileSecurity(string path, string data)
        {
            try
            {
                bool isExists = System.IO.File.Exists(path);
                if (!isExists)
                {
                    using (var tw = System.IO.File.CreateText(path))
                    {
                        tw.WriteLine(Encrypt(data,KeyEncrypt));
                        tw.Flush();
                        tw.Close();
                    }
                }
                else
                {
                    System.IO.FileStream fs = System.IO.File.Open(path, System.IO.FileMode.Append, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                    var tw = new System.IO.StreamWriter(fs);
                    tw.WriteLine(Encrypt(data,KeyEncrypt));
                    tw.Flush();
                    tw.Close();
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Draws a random 32-byte salt and a 32-byte IV. PBKDF2 derives a 32-byte key from the
        /// passphrase and salt, and Rijndael with a 256-bit block in CBC mode with PKCS7 padding
        /// encrypts the UTF-8 bytes. For example, 10 bytes of text pad to one 32-byte block, giving
        /// 32 + 32 + 32 = 96 bytes and 128 Base64 characters. Any exception, such as a null
        /// plainText, returns null.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase)
        {
            try
            {
                var saltStringBytes = Generate256BitsOfRandomEntropy();
                var ivStringBytes = Generate256BitsOfRandomEntropy();
                var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
                using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
                {
                    var keyBytes = password.GetBytes(Keysize / 8);
                    using (var symmetricKey = new RijndaelManaged())
                    {
                        symmetricKey.BlockSize = Keysize;
                        symmetricKey.Mode = CipherMode.CBC;
                        symmetricKey.Padding = PaddingMode.PKCS7;
                        using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                        {
                            using (var memoryStream = new System.IO.MemoryStream())
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                                {
                                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                    // Writes the final padded block into memoryStream; without it,
                                    // ToArray would miss the last block.
                                    cryptoStream.FlushFinalBlock();
                                    // The layout is salt, then IV, then ciphertext, which matches
                                    // the fixed 32-byte offsets Decrypt reads.
                                    var cipherTextBytes = saltStringBytes;
                                    cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
                                    cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
                                    memoryStream.Close();
                                    cryptoStream.Close();
                                    return Convert.ToBase64String(cipherTextBytes);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { return null; }
        }
        /// <summary>
        /// Reverses Encrypt: bytes 0-31 are the salt, bytes 32-63 are the IV and the rest is
        /// ciphertext. The same passphrase and iteration count then rebuild the key. Bad Base64, a
        /// wrong passphrase or damaged data throw inside the try, so the method returns null rather
        /// than failing.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase)
        {
            try
            {
                var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
                var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
                var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
                var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();
                using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
                {
                    var keyBytes = password.GetBytes(Keysize / 8);
                    using (var symmetricKey = new RijndaelManaged())
                    {
                        symmetricKey.BlockSize = Keysize;
                        symmetricKey.Mode = CipherMode.CBC;
                        symmetricKey.Padding = PaddingMode.PKCS7;
                        using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                        {
                            using (var memoryStream = new System.IO.MemoryStream(cipherTextBytes))
                            {
                                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                                {
                                    // PKCS7 only adds bytes, so the plaintext never exceeds the
                                    // ciphertext length. decryptedByteCount then limits the string
                                    // to the bytes actually produced.
                                    var plainTextBytes = new byte[cipherTextBytes.Length];
                                    var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                                    memoryStream.Close();
                                    cryptoStream.Close();
                                    return System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                                }
                            }
                        }
                    }
                }
            }
            catch
            { return null; }
        }
        /// <summary>
        /// Fills 32 bytes from the system's cryptographic random generator. Each call gives new
        /// bytes, so the salt and IV differ on every Encrypt.
        /// </summary>
        static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32];
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
        /// <summary>
        /// Returns the processor ID text from GetWmiProperty, which may also be "Unknown" or an
        /// error text.
        /// </summary>
        public static string GetProcessorId()
        {
            string cpuId = GetWmiProperty("Win32_Processor", "ProcessorId");
            return cpuId;
        }

        /// <summary>
        /// Returns the baseboard serial number with the same fallbacks as the processor ID.
        /// </summary>
        public static string GetMotherboardId()
        {
            string motherboardId = GetWmiProperty("Win32_BaseBoard", "SerialNumber");
            return motherboardId;
        }

        /// <summary>
        /// Returns the serial of the first physical medium WMI reports, so on machines with several
        /// drives it depends on enumeration order.
        /// </summary>
        public static string GetDiskId()
        {
            string diskId = GetWmiProperty("Win32_PhysicalMedia", "SerialNumber");
            return diskId;
        }

        /// <summary>
        /// Builds a WQL query from the class and property names, then returns the first instance
        /// whose property is not null, trimmed. It returns "Unknown" when there is none. An
        /// exception is turned into "Error: " plus its message instead of being thrown, so that
        /// text flows into the machine code.
        /// </summary>
        private static string GetWmiProperty(string wmiClass, string wmiProperty)
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + wmiProperty + " FROM " + wmiClass);
                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    if (wmi_HD[wmiProperty] != null)
                        return wmi_HD[wmiProperty].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                return "Error: " + ex.Message;
            }

            return "Unknown";
        }
        /// <summary>
        /// Joins the processor ID, disk serial and baseboard serial with no separator. Any hardware
        /// change, or an "Unknown" or error text from a query, changes the code, and then the
        /// licence comparison fails.
        /// </summary>
        public static string machincode()
        {
            string genCode = null;
            genCode = GetProcessorId() + GetDiskId() + GetMotherboardId();
            return genCode;
        }
        /// <summary>
        /// Decrypts the whole licence file with KeyEncrypt, expecting "machinecode/date". It
        /// returns 1 only when the first part equals this machine's code and the current time is
        /// before the date. A missing file, a failed decryption (a null value, so Split throws), a
        /// missing '/' or an unparsable date all give 0. For example, "ABC/2030-01-01" on machine
        /// "ABC" gives 1 until that local midnight.
        /// </summary>
        public static int islicenceValid()
        {
            string filename = @"C:\Users\Public\Public Data\Typing Pilot\TPLicence.txt";
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    string machinCodeFromApplication = Common.machincode();
                    string strEncrypt = Common.Decrypt(System.IO.File.ReadAllText(filename), KeyEncrypt);
                    // Splitting is on every '/', so words[1] runs only to the next slash; the
                    // stored date must therefore contain no '/' characters.
                    String[] words = strEncrypt.Split('/');
                    if (machinCodeFromApplication.Equals(words[0]))
                    {
                        DateTime dtLicence = DateTime.Parse(words[1]);
                        // Reaching the date exactly already counts as expired.
                        if (DateTime.Now >= dtLicence)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception)
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the institute text decrypted from its own file with KeyEncrypt1. The fixed
        /// contact text is used only when the file is missing or reading it throws. A file that
        /// fails to decrypt makes Decrypt return null without throwing, so the caller gets null.
        /// Base64 decoding skips whitespace, so a trailing newline in the file does no harm.
        /// </summary>
        public static string instituteName()
        {
            string filename = @"C:\Users\Public\Public Data\Typing Pilot\TPIName.txt";
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    string strEncrypt = Common.Decrypt(System.IO.File.ReadAllText(filename), KeyEncrypt1);
                    return strEncrypt;
                }
                catch (Exception)
                {
                    return "keyboard-tutor.example | support@keyboard-tutor.example | Call Us:: +00-0000000000";
                }
            }
            else
            {
                return "keyboard-tutor.example | support@keyboard-tutor.example | Call Us:: +00-0000000000";
            }
        }
        /// <summary>
        /// Returns the text after the first '/' of the decrypted licence exactly as stored. It does
        /// not compare the machine code or check the date, so it may show a date for a licence that
        /// islicenceValid rejects. Any failure gives "Demo Version".
        /// </summary>
        public static string licenceValiddate()
        {
            string filename = @"C:\Users\Public\Public Data\Typing Pilot\TPLicence.txt";
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    string machinCodeFromApplication = Common.machincode();
                    string strEncrypt = Common.Decrypt(System.IO.File.ReadAllText(filename), KeyEncrypt);
                    String[] words = strEncrypt.Split('/');
                    return words[1];
                }
                catch (Exception)
                {
                    return "Demo Version";
                }
            }
            else
            {
                return "Demo Version";
            }
        }
        /// <summary>
        /// Passphrase for the licence file and for files written by WriteToFileSecurity; it must
        /// match the one used when they were created.
        /// </summary>
        private static string keycode = "<licence-key>";
        public static string KeyEncrypt
        {
            get { return keycode; }
        }
        /// <summary>
        /// A separate passphrase used only for the institute name file.
        /// </summary>
        private static string keycode1 = "<institute-key>";
        public static string KeyEncrypt1
        {
            get { return keycode1; }
        }
        /// <summary>
        /// Appends data and a newline to a file under the public data folder, creating the file if
        /// it is missing. filename may include a subfolder, but that folder must already exist.
        /// Unlike the other file helpers, it reports failure to the user with a message box instead
        /// of staying silent.
        /// </summary>
        public static void CreateHistory(string filename, string data)
        {
            try
            {
                string path = @"C:\Users\Public\Public Data\" + filename;
                if (System.IO.File.Exists(path))
                {
                    System.IO.File.AppendAllText(path, data + Environment.NewLine);
                }
                else
                {
                    System.IO.File.WriteAllText(path, data + Environment.NewLine);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to create history/Access Denied");
            }
        }
        /// <summary>
        /// Returns the whole file text. It returns "No Record Found" when the file is missing and
        /// "Error!" on any exception, so callers cannot tell these fixed texts from a file that
        /// holds the same words.
        /// </summary>
        public static string getHistory(string filename)
        {
            try
            {
                string path = @"C:\Users\Public\Public Data\" + filename;
                string strResult = string.Empty;
                if (System.IO.File.Exists(path))
                {
                    strResult = System.IO.File.ReadAllText(path);
                }
                else
                {
                    strResult = "No Record Found";
                }
                return strResult;
            }
            catch (Exception)
            {
                return "Error!";
            }
        }
    }
}
