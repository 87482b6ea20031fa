// Stand-in for the Trados Studio project API (Sdl.Core.Globalization, Sdl.ProjectAutomation.*),
// the desktop CAT tool that the program drives. It holds only the members that src/ calls. Its
// Conversion, Split and GenerateTargetTranslation tasks do the file work themselves on zip
// packages (.docx .pptx .xlsx .idml), other XML files and .sdlxliff files; it reads no
// translation memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Settings;

namespace Sdl.Core.Globalization
{
	public class Language
	{
		public Language(CultureInfo culture)
		{
			LanguageCode = culture.Name;
		}

		public string LanguageCode { get; }

		public override string ToString() => LanguageCode;

		public override bool Equals(object obj) => obj is Language other && other.LanguageCode == LanguageCode;

		public override int GetHashCode() => LanguageCode.GetHashCode();
	}
}

namespace Sdl.ProjectAutomation.Settings
{
	public enum TranslationUpdateMode { IgnoreWhenTranslated, OverwriteNoneExact }

	public enum NoTranslationMemoryMatchFoundAction { LeaveTargetEmpty }

	public class Setting<T>
	{
		public T Value { get; set; }
	}

	public class SettingsGroup
	{
		private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

		/// <summary>
		/// A setting that was never set holds default(T) in this stub, so 0 for an int, unlike
		/// Studio, where a setting that was never set reports the default value its group defines.
		/// </summary>
		public Setting<T> GetSetting<T>(string id)
		{
			if (!settings.TryGetValue(id, out object setting))
				settings[id] = setting = new Setting<T>();
			return (Setting<T>)setting;
		}
	}

	public class TranslateTaskSettings : SettingsGroup
	{
		public Setting<int> MinimumMatchScore => GetSetting<int>(nameof(MinimumMatchScore));
		public Setting<TranslationUpdateMode> TranslationOverwriteMode => GetSetting<TranslationUpdateMode>(nameof(TranslationOverwriteMode));
		public Setting<NoTranslationMemoryMatchFoundAction> NoTranslationMemoryMatchFoundAction => GetSetting<NoTranslationMemoryMatchFoundAction>(nameof(NoTranslationMemoryMatchFoundAction));
	}

	public class SettingsBundle
	{
		private readonly Dictionary<string, SettingsGroup> groups = new Dictionary<string, SettingsGroup>();

		public T GetSettingsGroup<T>() where T : SettingsGroup, new() => (T)Group(typeof(T).Name, () => new T());

		public SettingsGroup GetSettingsGroup(string id) => Group(id, () => new SettingsGroup());

		private SettingsGroup Group(string id, Func<SettingsGroup> create)
		{
			if (!groups.TryGetValue(id, out SettingsGroup group))
				groups[id] = group = create();
			return group;
		}
	}
}

namespace Sdl.ProjectAutomation.Core
{
	public class ProjectInfo
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public DateTime? DueDate { get; set; }
		public string LocalProjectFolder { get; set; }
		public Language SourceLanguage { get; set; }
		public Language[] TargetLanguages { get; set; }
	}

	public enum FileRole { Translatable, Reference }

	public class ProjectFile
	{
		public Guid Id { get; internal set; }
		public string Name { get; internal set; }
		public string LocalFilePath { get; internal set; }
		public Language Language { get; internal set; }
		public FileRole Role { get; internal set; }
		public ProjectFile SourceFile { get; internal set; }
		internal Guid SourceId;

		internal ProjectFile Copy() => (ProjectFile)MemberwiseClone();
	}

	public static class ProjectFileExtensions
	{
		public static Guid[] GetIds(this ProjectFile[] files) => files.Select(f => f.Id).ToArray();
	}

	public enum TaskStatus { Assigned, Cancelled, Cancelling, Completed, Created, Failed, Invalid, Rejected, Started }

	public class ExecutionMessage
	{
		public string Message { get; internal set; }
		public Exception Exception { get; internal set; }
	}

	public class TaskFileInfo
	{
		public Guid ProjectFileId { get; internal set; }
	}

	public class AutomaticTask
	{
		public TaskStatus Status { get; internal set; }
		public ExecutionMessage[] Messages { get; internal set; }
		public TaskFileInfo[] OutputFiles { get; internal set; }
	}

	public static class AutomaticTaskTemplateIds
	{
		public const string Scan = "Sdl.ProjectApi.AutomaticTasks.Scan";
		public const string Conversion = "Sdl.ProjectApi.AutomaticTasks.Conversion";
		public const string Split = "Sdl.ProjectApi.AutomaticTasks.Split";
		public const string Translate = "Sdl.ProjectApi.AutomaticTasks.Translate";
		public const string GenerateTargetTranslation = "Sdl.ProjectApi.AutomaticTasks.GenerateTargetTranslation";
	}

	public class TranslationProviderCascadeEntry
	{
		/// <summary>
		/// This stub's constructor ignores all four arguments and keeps nothing, unlike Studio's
		/// class, which keeps the provider path and the three flags for the cascade.
		/// </summary>
		public TranslationProviderCascadeEntry(string path, bool performTranslation, bool performSearch, bool performConcordanceSearch)
		{
		}
	}

	public class TranslationProviderConfiguration
	{
		public List<TranslationProviderCascadeEntry> Entries { get; } = new List<TranslationProviderCascadeEntry>();
	}
}

namespace Sdl.ProjectAutomation.FileBased
{
	using Sdl.ProjectAutomation.Core;

	public class FileBasedProject
	{
		private static readonly XNamespace ns = "urn:oasis:names:tc:xliff:document:1.2";
		private static readonly string[] packages = { ".docx", ".pptx", ".xlsx", ".idml" };

		private readonly ProjectInfo info;
		private SettingsBundle settings = new SettingsBundle();
		private TranslationProviderConfiguration memories = new TranslationProviderConfiguration();
		private readonly Dictionary<Language, TranslationProviderConfiguration> languageMemories = new Dictionary<Language, TranslationProviderConfiguration>();
		private readonly List<ProjectFile> sources = new List<ProjectFile>();
		private readonly List<ProjectFile> targets = new List<ProjectFile>();
		private readonly List<ProjectFile> outputs = new List<ProjectFile>();

		public FileBasedProject(ProjectInfo info)
		{
			this.info = info;
			Directory.CreateDirectory(info.LocalProjectFolder);
		}

		public ProjectFile[] AddFiles(string[] paths)
		{
			var folder = Directory.CreateDirectory(Path.Combine(info.LocalProjectFolder, info.SourceLanguage.LanguageCode)).FullName;
			var added = paths.Select(path =>
			{
				var copy = Path.Combine(folder, Path.GetFileName(path));
				File.Copy(path, copy, true);
				var ext = Path.GetExtension(copy).ToLower();
				// Whether a file is translatable here rests only on this extension list, so
				// formats Studio can translate, such as plain text or HTML, become reference files
				// in this stub.
				var readable = packages.Contains(ext) || ext == ".xml" || ext == ".sdlxliff";
				return new ProjectFile { Id = Guid.NewGuid(), Name = Path.GetFileName(copy), LocalFilePath = copy, Language = info.SourceLanguage, Role = readable ? FileRole.Translatable : FileRole.Reference };
			}).ToArray();
			sources.AddRange(added);
			return added.Select(f => f.Copy()).ToArray();
		}

		public ProjectFile[] GetSourceLanguageFiles() => sources.Select(f => f.Copy()).ToArray();

		public ProjectFile[] GetTargetLanguageFiles() => targets.Select(Target).ToArray();

		public ProjectFile GetFile(Guid id)
		{
			var output = outputs.FirstOrDefault(f => f.Id == id);
			return output != null ? output.Copy() : GetSourceLanguageFiles().Concat(GetTargetLanguageFiles()).FirstOrDefault(f => f.Id == id);
		}

		private ProjectFile Target(ProjectFile target)
		{
			var copy = target.Copy();
			copy.SourceFile = sources.First(f => f.Id == target.SourceId).Copy();
			return copy;
		}

		public SettingsBundle GetSettings() => settings;

		public void UpdateSettings(SettingsBundle settings) => this.settings = settings;

		public TranslationProviderConfiguration GetTranslationProviderConfiguration() => memories;

		public void UpdateTranslationProviderConfiguration(TranslationProviderConfiguration configuration) => memories = configuration;

		public TranslationProviderConfiguration GetTranslationProviderConfiguration(Language language)
		{
			if (!languageMemories.ContainsKey(language))
				languageMemories[language] = new TranslationProviderConfiguration();
			return languageMemories[language];
		}

		public void UpdateTranslationProviderConfiguration(Language language, TranslationProviderConfiguration configuration) => languageMemories[language] = configuration;

		public AutomaticTask RunAutomaticTask(Guid[] ids, string templateId)
		{
			var messages = new List<ExecutionMessage>();
			var written = new List<TaskFileInfo>();
			foreach (var id in ids)
			{
				var file = sources.Concat(targets).First(f => f.Id == id);
				try
				{
					switch (templateId)
					{
						// Scan and Translate leave every file as it is in this stub and count as
						// completed, unlike Studio, where Scan examines the files and Translate
						// fills targets in.
						case AutomaticTaskTemplateIds.Scan:
						case AutomaticTaskTemplateIds.Translate:
							break;
						case AutomaticTaskTemplateIds.Conversion:
							Convert(file);
							break;
						case AutomaticTaskTemplateIds.Split:
							Split(file);
							break;
						case AutomaticTaskTemplateIds.GenerateTargetTranslation:
							written.Add(new TaskFileInfo { ProjectFileId = Generate(file) });
							break;
						default:
							throw new NotSupportedException(templateId);
					}
				}
				catch (Exception ex)
				{
					messages.Add(new ExecutionMessage { Message = file.Name + ": " + templateId + " failed", Exception = ex });
				}
			}
			return new AutomaticTask { Status = messages.Count == 0 ? TaskStatus.Completed : TaskStatus.Failed, Messages = messages.ToArray(), OutputFiles = written.ToArray() };
		}

		// Native file -> <native path>.sdlxliff, one trans-unit per item; an .sdlxliff stays as it is.
		private void Convert(ProjectFile source)
		{
			var native = source.LocalFilePath;
			if (native.EndsWith(".sdlxliff")) return;
			var data = File.ReadAllBytes(native);
			var texts = new List<string>();
			Walk(data, Path.GetExtension(native), text => { texts.Add(text); return text; });

			var maxSize = settings.GetSettingsGroup("SDL XLIFF 1.0 v 1.0.0.0").GetSetting<int>("MaximumFileEmbed").Value;
			var reference = data.Length > maxSize * 1024L * 1024L
				? new XElement(ns + "external-file", new XAttribute("href", new Uri(native).AbsoluteUri))
				: new XElement(ns + "internal-file", new XAttribute("form", "base64"), System.Convert.ToBase64String(data));
			// Each item becomes exactly one segment here, unlike Studio's conversion, which splits
			// text into sentence segments by the source language's segmentation rules.
			var body = texts.Select((text, i) => new XElement(ns + "trans-unit", new XAttribute("id", i + 1),
				new XElement(ns + "source", text),
				new XElement(ns + "seg-source", new XElement(ns + "mrk", new XAttribute("mtype", "seg"), new XAttribute("mid", i + 1), text))));
			new XDocument(new XElement(ns + "xliff", new XAttribute("version", "1.2"),
				new XElement(ns + "file", new XAttribute("original", native), new XAttribute("datatype", "x-" + Path.GetExtension(native).TrimStart('.')),
					new XAttribute("source-language", info.SourceLanguage.LanguageCode),
					new XElement(ns + "header", new XElement(ns + "reference", reference)),
					new XElement(ns + "body", body)))).Save(native + ".sdlxliff");
			source.LocalFilePath = native + ".sdlxliff";
		}

		// One bilingual file per target language; targets that are there already are kept.
		private void Split(ProjectFile source)
		{
			var doc = XDocument.Load(source.LocalFilePath, LoadOptions.PreserveWhitespace);
			foreach (var language in info.TargetLanguages)
			{
				var copy = new XDocument(doc);
				foreach (var file in copy.Root.Elements(ns + "file"))
					file.SetAttributeValue("target-language", language.LanguageCode);
				foreach (var unit in copy.Descendants(ns + "trans-unit").Where(u => u.Element(ns + "target") == null))
					unit.Add(new XElement(ns + "target", unit.Element(ns + "seg-source").Elements(ns + "mrk").Select(m =>
						new XElement(ns + "mrk", new XAttribute("mtype", "seg"), new XAttribute("mid", m.Attribute("mid").Value)))));

				var path = Path.Combine(Directory.CreateDirectory(Path.Combine(info.LocalProjectFolder, language.LanguageCode)).FullName, Path.GetFileName(source.LocalFilePath));
				copy.Save(path, SaveOptions.DisableFormatting);
				targets.RemoveAll(t => t.SourceId == source.Id && t.Language.Equals(language));
				targets.Add(new ProjectFile { Id = Guid.NewGuid(), Name = source.Name, LocalFilePath = path, Language = language, Role = FileRole.Translatable, SourceId = source.Id });
			}
		}

		// The native file with each item's target text (the source text where it is empty).
		private Guid Generate(ProjectFile target)
		{
			var file = XDocument.Load(target.LocalFilePath, LoadOptions.PreserveWhitespace).Root.Element(ns + "file");
			var original = file.Attribute("original").Value;
			var reference = file.Element(ns + "header").Element(ns + "reference");
			var embedded = reference.Element(ns + "internal-file");
			byte[] data;
			if (embedded != null)
				data = System.Convert.FromBase64String(embedded.Value);
			else
			{
				var href = reference.Element(ns + "external-file").Attribute("href").Value;
				data = File.ReadAllBytes(Uri.TryCreate(href, UriKind.Absolute, out Uri uri) && uri.IsFile ? uri.LocalPath : href);
			}
			var texts = new Queue<string>(file.Descendants(ns + "trans-unit").Select(u =>
			{
				var text = string.Concat(u.Elements(ns + "target").Elements(ns + "mrk").Select(m => m.Value));
				return text.Length == 0 ? u.Element(ns + "source").Value : text;
			}));

			var name = Path.GetFileName(original.Replace('\\', '/'));
			var path = Path.Combine(Directory.CreateDirectory(Path.Combine(info.LocalProjectFolder, target.Language.LanguageCode)).FullName, name);
			File.WriteAllBytes(path, Walk(data, Path.GetExtension(name), text => texts.Dequeue()));
			var output = new ProjectFile { Id = Guid.NewGuid(), Name = name, LocalFilePath = path, Language = target.Language, Role = FileRole.Translatable };
			outputs.Add(output);
			return output.Id;
		}

		// Hands each item's text, in order, to map and returns the file with map's results in place.
		private static byte[] Walk(byte[] data, string extension, Func<string, string> map)
		{
			if (!packages.Contains(extension.ToLower()))
				return Apply(new MemoryStream(data), false, map);

			var output = new MemoryStream();
			using (var input = new ZipArchive(new MemoryStream(data)))
			using (var zip = new ZipArchive(output, ZipArchiveMode.Create, true))
			{
				foreach (var entry in input.Entries)
				{
					var copy = zip.CreateEntry(entry.FullName, entry.FullName == "mimetype" ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
					using (var from = entry.Open())
					using (var to = copy.Open())
					{
						if (entry.FullName.EndsWith(".xml"))
						{
							var bytes = Apply(from, true, map);
							to.Write(bytes, 0, bytes.Length);
						}
						else from.CopyTo(to);
					}
				}
			}
			return output.ToArray();
		}

		// A package part's items are its elements named t or Content; another XML file's are its
		// text nodes. Blank ones are no items.
		private static byte[] Apply(Stream xml, bool packagePart, Func<string, string> map)
		{
			var doc = XDocument.Load(xml, LoadOptions.PreserveWhitespace);
			if (packagePart)
				doc.Descendants().Where(e => (e.Name.LocalName == "t" || e.Name.LocalName == "Content") && !string.IsNullOrWhiteSpace(e.Value)).ToList().ForEach(e => e.Value = map(e.Value));
			else
				doc.DescendantNodes().OfType<XText>().Where(t => !string.IsNullOrWhiteSpace(t.Value)).ToList().ForEach(t => t.Value = map(t.Value));
			var output = new MemoryStream();
			doc.Save(output, SaveOptions.DisableFormatting);
			return output.ToArray();
		}
	}
}
