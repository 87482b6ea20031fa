using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Trados_Sneaker;
using Xunit;

namespace Tests
{
	/// <summary>
	/// A temporary current folder with a copy of xsls/ and its own project folder, where a Main
	/// can start; Dispose closes it and goes back.
	/// </summary>
	sealed class Sandbox : IDisposable
	{
		static readonly string home = Environment.CurrentDirectory;
		public readonly string Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		public Main Main;

		public Sandbox(bool langCode = true)
		{
			foreach (var file in Directory.GetFiles(Path.Combine(home, "xsls"), "*", SearchOption.AllDirectories))
			{
				var copy = Folder + file.Substring(home.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy);
			}
			if (!langCode) File.Delete(Path.Combine(Folder, "xsls", "lang-code.xml"));
			Environment.CurrentDirectory = Folder;
			Main.baseFolder = Path.Combine(Folder, "projects");
		}

		public Main Start()
		{
			Main = new Main();
			Main.Show();
			Application.DoEvents();
			return Main;
		}

		public SelectLanguage Languages => Ui.Get<SelectLanguage>(Main, "selectLang");

		public string Write(string name, byte[] data)
		{
			var path = Path.Combine(Folder, name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, data);
			return path;
		}

		public void Dispose()
		{
			if (Main != null && !Main.IsDisposed) Main.Close();
			Environment.CurrentDirectory = home;
			Directory.Delete(Folder, true);
		}
	}

	static class Ui
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static object Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, All).Invoke(target, args);

		public static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, All).GetValue(target);

		public static void Set(object target, string field, object value) => target.GetType().GetField(field, All).SetValue(target, value);

		public static readonly Action<Form> Ok = form => form.DialogResult = DialogResult.OK;

		/// <summary>
		/// An answer that types the texts into the named text boxes and clicks the OK button.
		/// </summary>
		public static Action<Form> Fill(params string[] boxesAndTexts) => form =>
		{
			for (int i = 0; i < boxesAndTexts.Length; i += 2)
				Get<TextBox>(form, boxesAndTexts[i]).Text = boxesAndTexts[i + 1];
			Get<Button>(form, "button_ok").PerformClick();
		};

		/// <summary>
		/// Runs action while a timer hands each modal window that opens to the next answer, which
		/// fills it in and closes it; returns the windows' captions. Every answer must be used.
		/// </summary>
		public static List<string> Answer(Action action, params Action<Form>[] answers)
		{
			var captions = new List<string>();
			var queue = new Queue<Action<Form>>(answers);
			var seen = new HashSet<Form>();
			using (var timer = new Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible && !seen.Contains(f));
					if (form == null) return;
					seen.Add(form);
					captions.Add(form.Text);
					if (queue.Count > 0) queue.Dequeue()(form);
					else form.DialogResult = DialogResult.Cancel;
				};
				timer.Start();
				action();
			}
			Assert.Empty(queue);
			return captions;
		}

		/// <summary>
		/// A zip package whose entries are the given names and texts, in order.
		/// </summary>
		public static byte[] Zip(params string[] entries)
		{
			var output = new MemoryStream();
			using (var zip = new ZipArchive(output, ZipArchiveMode.Create, true))
				for (int i = 0; i < entries.Length; i += 2)
					using (var writer = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
						writer.Write(entries[i + 1]);
			return output.ToArray();
		}

		public static string Entry(string package, string name)
		{
			using (var zip = ZipFile.OpenRead(package))
			using (var reader = new StreamReader(zip.GetEntry(name).Open()))
				return reader.ReadToEnd();
		}

		public static byte[] Docx(params string[] paragraphs) => Zip("word/document.xml",
			"<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
			+ string.Concat(paragraphs.Select(p => "<w:p><w:r><w:t>" + p + "</w:t></w:r></w:p>")) + "</w:body></w:document>");
	}
}
