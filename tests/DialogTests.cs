/*
 * Checks that two dialogs keep their OK button disabled until the typed input passes their checks.
 * A preset name must not be blank or already used by a langs element. A language code must not be
 * unknown or already taken by another entry, compared without regard to case, and it needs a
 * non-blank name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Linq;
using Trados_Sneaker;
using Xunit;

namespace Tests
{
	public class DialogTests
	{
		[Fact]
		public void SaveLanguageList_RefusesABlankOrTakenName()
		{
			var dialog = new SaveLanguageList(new List<XElement> { new XElement("langs", new XAttribute("name", "아시아")) });
			var name = Ui.Get<TextBox>(dialog, "textBox_name");
			var ok = Ui.Get<Button>(dialog, "button_ok");
			Assert.False(ok.Enabled);
			name.Text = "  ";
			Assert.False(ok.Enabled);
			name.Text = "아시아";
			Assert.False(ok.Enabled);
			name.Text = " 유럽 ";
			Assert.True(ok.Enabled);
			// The dialog trims the name and exposes it through its name field, so " 유럽 " becomes
			// "유럽".
			Assert.Equal("유럽", dialog.name);
		}

		[Fact]
		public void SetLangaugeInform_RefusesAnUnknownOrTakenCodeAndABlankName_ButKeepsTheEditedCode()
		{
			var codes = new List<XElement> { new XElement("code", new XAttribute("lang", "ko-KR"), "한국어"), new XElement("code", new XAttribute("lang", "ja-JP"), "일본어") };
			var dialog = new SetLangaugeInform(codes, "ko-KR", "한국어 (ko-KR)");
			var code = Ui.Get<TextBox>(dialog, "textBox_code");
			var name = Ui.Get<TextBox>(dialog, "textBox_name");
			var ok = Ui.Get<Button>(dialog, "button_ok");
			Assert.Equal("한국어", name.Text);
			// OK starts enabled because ko-KR is the code of the entry being edited, so it does
			// not count as taken.
			Assert.True(ok.Enabled);
			code.Text = "JA-jp";
			Assert.False(ok.Enabled);
			code.Text = "xx-NOWHERE";
			Assert.False(ok.Enabled);
			code.Text = "fr-CA";
			Assert.True(ok.Enabled);
			name.Text = " ";
			Assert.False(ok.Enabled);

			// Null code and label open the dialog for a new entry, with an empty code box and OK
			// disabled.
			var added = new SetLangaugeInform(codes, null, null);
			Assert.Equal("", Ui.Get<TextBox>(added, "textBox_code").Text);
			Assert.False(Ui.Get<Button>(added, "button_ok").Enabled);
		}
	}
}
