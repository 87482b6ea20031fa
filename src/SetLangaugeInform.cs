using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Trados_Sneaker
{
    /// <summary>
    /// Asks a language's code and name, empty to add one, filled from code and label to edit one.
    /// OK is enabled only for a code that CultureInfo accepts and that no other listed language
    /// has, and a name that is not blank.
    /// </summary>
    public partial class SetLangaugeInform : Form
    {
        List<XElement> codes = null;
        string oldCode = null;

        public string code = null;
        public string name = null;

        public SetLangaugeInform(List<XElement> codes, string code, string label)
        {
            InitializeComponent();
            this.codes = codes;
            this.oldCode = code;
            // The label reads "name (code)", e.g. "한국어 (ko-KR)".
            string suffix = " (" + code + ")";
            textBox_code.Text = code;
            textBox_name.Text = label != null && label.EndsWith(suffix) ? label.Substring(0, label.Length - suffix.Length) : label;
            textBox_TextChanged(textBox_code, EventArgs.Empty);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            code = textBox_code.Text.Trim();
            name = textBox_name.Text.Trim();
            button_ok.Enabled = code.Length > 0 && name.Length > 0 && IsCulture(code)
                && !codes.Any(x => string.Equals((string)x.Attribute("lang"), code, StringComparison.OrdinalIgnoreCase) && !string.Equals((string)x.Attribute("lang"), oldCode, StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsCulture(string code)
        {
            try
            {
                CultureInfo.GetCultureInfo(code);
                return true;
            }
            catch (CultureNotFoundException)
            {
                return false;
            }
        }
    }
}
