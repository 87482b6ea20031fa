using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Trados_Sneaker;
using Xunit;

namespace Tests
{
	public class MainTests
	{
		[Fact]
		public void Start_TitlesTheWindow_WritesTheAssemblyXml_AndOpensTheLanguageWindowAtTheRightEdge()
		{
			using (var box = new Sandbox())
			{
				var main = box.Start();
				Assert.Equal("Trados_Sneaker - 1.0.0.0", main.Text);
				Assert.Equal("1.0.0.0", XDocument.Load("Trados_Sneaker.xml").Root.Element("assemblyIdentity").Attribute("version").Value);
				Assert.True(box.Languages.Visible);
				Assert.Same(main, box.Languages.Owner);
				Assert.Equal(main.DesktopLocation.X + main.Width, box.Languages.Location.X);
			}
		}

		[Fact]
		public void Start_WithoutLangCode_ShowsAMessageAndCloses()
		{
			using (var box = new Sandbox(langCode: false))
			{
				Main main = null;
				var captions = Ui.Answer(() => main = new Main(), Ui.Ok);
				Assert.Equal(new[] { "lang-code.xml 파일을 불러올 수 없습니다!" }, captions);
				Assert.True(main.IsDisposed);
			}
		}
	}
}
