using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Trados_Sneaker
{
    /// <summary>
    /// Asks the name of a new language preset. OK is enabled only for a name that is not blank
    /// and not already the name of a saved set.
    /// </summary>
    public partial class SaveLanguageList : Form
    {
        List<XElement> codes = null;

        public string name = null;

        public SaveLanguageList(List<XElement> codes)
        {
            InitializeComponent();
            this.codes = codes;
            textBox_name_TextChanged(textBox_name, EventArgs.Empty);
        }

        private void textBox_name_TextChanged(object sender, EventArgs e)
        {
            name = textBox_name.Text.Trim();
            button_ok.Enabled = name.Length > 0 && !codes.Any(x => (string)x.Attribute("name") == name);
        }
    }
}
