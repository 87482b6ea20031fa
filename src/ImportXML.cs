/*
 * Rebuilds translated XML from SDLXLIFF files that each come with a matching .skeleton file, using
 * temporary file-based Trados projects under Main.baseFolder. For each file, Import converts the
 * SDLXLIFF and generates its target translation. An XSLT then merges the generated XML into the
 * skeleton to produce a temp SDLXLIFF, and a second project generates the final files that are
 * copied to the save folder. CheckExsist and Import both write failure text into the shared error
 * field, and localProjectFolders records temporary folders so they can be removed after an
 * exception. Progress and cancellation go through the background worker on main.
 */
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Trados_Sneaker
{
	class ImportXML
	{
		/// <summary>
		/// Guards Dispose(bool) so the managed references are released once.
		/// </summary>
		private bool disposed = false;
		/// <summary>
		/// Each temporary project folder is recorded before anything is created in it, so the catch
		/// block in Import can delete it.
		/// </summary>
		public List<string> localProjectFolders = new List<string>();
		/// <summary>
		/// Each entry is an SDLXLIFF path whose skeleton has the same base name.
		/// </summary>
		public List<string> files = null;
		/// <summary>
		/// Holds the default message until CheckExsist, Import or Common.CheckTaskStatus overwrites
		/// it.
		/// </summary>
		public string error = "sdlxriff 파일이 없습니다";
		/// <summary>
		/// Root for the timestamp-named project folders and the debug folder.
		/// </summary>
		private string path = Main.baseFolder;
		private Main main = null;
		
		public ImportXML(Main main, List<string> files)
		{
			// Keeps the caller's list reference, so Dispose clearing files also empties that same
			// list.
			this.files = files;
			this.main = main;
		}

		/// <summary>
		/// column is a zero-based subitem index, where 0 is the item's own text, and one path is
		/// read from every row.
		/// </summary>
		public ImportXML(Main main, ListView view, int column)
		{
			this.files = new List<string>();
			IEnumerable<ListViewItem> items = view.Items.Cast<ListViewItem>();
			foreach (ListViewItem item in items)
			{
				files.Add(item.SubItems[column].Text);
			}
			this.main = main;
		}

		/// <summary>
		/// Same as the ListView constructor, but only for the rows passed in, such as a selection.
		/// </summary>
		public ImportXML(Main main, List<ListViewItem> items, int column)
		{
			this.files = new List<string>();
			foreach (ListViewItem item in items)
			{
				files.Add(item.SubItems[column].Text);
			}
			this.main = main;
		}

		~ImportXML()
		{
			// 파이널라이저가 실행되는 경우는 Dispose 메소드 호출을 까먹은 경우이므로 Dispose 메소드를 호출해준다.
			// 이미 Dispose 메소드가 호출된 경우에는 재차 호출해봤자 의미 없는 구문들은 무시된다.
			this.Dispose(false);
		}

		public void Dispose()
		{
			// 이 메소드가 호출되었다는 것은 외부 코드에서 이 인스턴스를 완전히 관리하고 있다는 의미이므로 
			// 시스템 및 가비지 컬렉터에서도 이 인스턴스를 마음대로 처분하게 두지 말라고 얘기해준다.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// With disposing false (finalizer path) only the flag is set, and the referenced objects
		/// are left alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				this.disposed = true;
				if (disposing)
				{
					files.Clear();
					error = null;
					path = null;
					main = null;
				}
			}

			disposed = true;
		}

		/// <summary>
		/// Stops at the first missing file, checking the SDLXLIFF before its skeleton, e.g.
		/// a/b.sdlxliff then a/b.skeleton, and an empty list returns true.
		/// </summary>
		public bool CheckExsist()
		{
			foreach(string file in files)
			{
				string skel = Path.ChangeExtension(file, ".skeleton");
				if (!File.Exists(file))
				{
					this.error = file + " 파일이 없습니다.";
					return false;
				}
				if (!File.Exists(skel))
				{
					this.error = skel + " 파일이 없습니다.";
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns true once every file is processed; any failure, including cancellation, sets
		/// error, deletes temp files and folders, and rethrows.
		/// </summary>
		public bool Import(string savefolder)
		{
			String TEMP_FILE = null; // 임시 파일 초기화 
			try
			{
				Common.SetProgressText(main.label_import_progress, "초기화 중...");
				int total = files.Count;
				int index = 0;
				main.backgroundWorker_import.ReportProgress(index);
				foreach (string sdlxliff in files)
				{
					// Cancellation is only checked before each file, so a file already started
					// runs to the end.
					if (main.backgroundWorker_import.CancellationPending) throw new OperationCanceledException();
					// 1. 임시 폴더 생성
					// 먼저 번역 파일을 가지고 SDL 프로젝트를 임시로 만듭니다.
					Common.SetProgressText(main.label_import_progress, "임시 폴더 생성 중...");
					// 1.1  Project Info를 설정합니다
					String projName = DateTime.Now.ToString("yyyyMMddHHmmss");
					// The project and its folder are named after the current time down to the
					// second.
					var projectInfo = new ProjectInfo
					{
						Name = projName,
						Description = "This is a programmatically created project.",
						DueDate = DateTime.Now.AddDays(3)
					};
					String localPath = Path.Combine(path, projName);
					projectInfo.LocalProjectFolder = localPath;
					this.localProjectFolders.Add(localPath); // 오류 시 임시 폴더는 지웁니다

					Common.SetProgressText(main.label_import_progress, "skeleton 분석 중...");
					var base_url = new Uri(new FileInfo(Path.GetDirectoryName(sdlxliff)).FullName);
					string skeleton = Path.ChangeExtension(sdlxliff, ".skeleton");
					// ChangeExtension inserts a dot, so a/b.sdlxliff becomes a/b._temp.sdlxliff.
					TEMP_FILE = Path.ChangeExtension(sdlxliff, "_temp.sdlxliff"); // 임시파일 생성
					XDocument doc_skeleton = XDocument.Load(skeleton);
					
					// skeleton 파일의 첫 Element(<file> Element)를 읽어들입니다.
					// Element가 없으면 null을 반환.
					XElement firstElement_skeleton = doc_skeleton.Root.Elements().FirstOrDefault();
					if (firstElement_skeleton == null)
						throw new Exception(skeleton + " 파일의 구조가 잘못되었습니다");

					// 원본이 IDML 이라면 IDML 용 XSL을 호출합니다
					string original = firstElement_skeleton.Attribute("original").Value;
					// This relative path resolves against the process's current directory.
					String replaceXslPath = "xsls\\04-replace.xsl";
					if (original.EndsWith(".idml", StringComparison.OrdinalIgnoreCase))
						replaceXslPath = "xsls\\idml\\replace.xsl"; // idml xsl

					// file 지정
					Language sourceLanguage = new Language(System.Globalization.CultureInfo.GetCultureInfo(firstElement_skeleton.Attribute("source-language").Value));
					projectInfo.SourceLanguage = sourceLanguage;
					Language[] targetLanguages = new Language[] { new Language(System.Globalization.CultureInfo.GetCultureInfo(firstElement_skeleton.Attribute("target-language").Value)) };
					projectInfo.TargetLanguages = targetLanguages;
					FileBasedProject project = new FileBasedProject(projectInfo);

					Common.SetProgressText(main.label_import_progress, "파일 변환 중...");
					// file을 추가합니다
					var projectFiles = project.AddFiles(new string[] { sdlxliff });
					// Scan runs on the added files, then Conversion and Split run on each
					// translatable source file, and CheckTaskStatus can update error by reference.
					project.RunAutomaticTask(projectFiles.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Scan");
					var sourceFiles = project.GetSourceLanguageFiles();
					foreach (var sourceFile in sourceFiles)
					{
						if (sourceFile.Role == FileRole.Translatable)
						{
							var ids = new Guid[] { sourceFile.Id };
							//conversiontask를 읽고
							var convTask = project.RunAutomaticTask(ids, "Sdl.ProjectApi.AutomaticTasks.Conversion");
							Common.CheckTaskStatus(convTask, ref this.error);
							var split = project.RunAutomaticTask(ids, "Sdl.ProjectApi.AutomaticTasks.Split");
							Common.CheckTaskStatus(split, ref this.error);
						}
					}

					Common.SetProgressText(main.label_import_progress, "XML 파일 생성 중...");
					// 2. 번역이 반영된 XML 파일 생성
					// 파일을 모두 XML로 생성합니다.
					var targetFiles = project.GetTargetLanguageFiles();
					var generateTask = project.RunAutomaticTask(targetFiles.GetIds(), "Sdl.ProjectApi.AutomaticTasks.GenerateTargetTranslation");
					Common.CheckTaskStatus(generateTask, ref this.error);

					// 생성된 XML을 skeleton과 병합해서 진행합니다.
					TaskFileInfo generatedFile = generateTask.OutputFiles.First();
					ProjectFile xmlFile = project.GetFile(generatedFile.ProjectFileId); // os xml 파일
					
					// Xml 파일 오픈 후, 연동 작업 진행
					Common.SetProgressText(main.label_import_progress, "XML 파일 구조 분석 중...");
					// The generated XML is loaded only to confirm its root has a child element;
					// the error message still names the skeleton.
					doc_skeleton = XDocument.Load(xmlFile.LocalFilePath);
					XElement firstElement_xml = doc_skeleton.Root.Elements().FirstOrDefault();
					if (firstElement_xml == null)
						throw new Exception(skeleton + " 파일의 구조가 잘못되었습니다");

					Common.SetProgressText(main.label_import_progress, "파일 병합 중...");
					// Passed to the XSLT as parameters: the generated XML path and the full path
					// of codes.xml.
					var arguments = new Dictionary<string, string>()
					{
						{ "xml", xmlFile.LocalFilePath }, //XmlDocument
						{ "codexml", new FileInfo("xsls\\idml\\codes.xml").FullName } //CodeXmlDocument
					};
					// 원본 XML(Babelfish, LF 상태) XML과 대상 XML(변경된 CR LF 상태의 XML) XML을 연동
					DirectoryInfo debug = new DirectoryInfo(Path.Combine(path, "debug"));
					if (!debug.Exists)
						debug.Create();
					// The skeleton, the generated XML and later the merged file are copied into
					// debug, overwriting earlier copies with the same name.
					File.Copy(skeleton, Path.Combine(debug.ToString(), Path.GetFileName(skeleton)), true);
					File.Copy(xmlFile.LocalFilePath, Path.Combine(debug.ToString(), Path.GetFileName(xmlFile.LocalFilePath)), true);

					// The skeleton is the transform input, and the merged result is written to
					// TEMP_FILE.
					Common.ExecuteXslt(base_url, new FileStream(replaceXslPath, FileMode.Open, FileAccess.Read), skeleton, TEMP_FILE, arguments);

					File.Copy(TEMP_FILE, Path.Combine(debug.ToString(), Path.GetFileName(TEMP_FILE)), true);

					// 다시 로드하여 새로 만든 파일 연산 
					Common.SetProgressText(main.label_import_progress, "병합된 파일 분석 중...");
					doc_skeleton = XDocument.Load(TEMP_FILE);
					firstElement_xml = doc_skeleton.Root.Elements().FirstOrDefault();
					if (firstElement_xml == null)
						throw new Exception(TEMP_FILE + " 파일의 구조가 잘못되었습니다");

					// 3. 파일 생성 
					// 임시 SDLXLIFF로 프로젝트를 다시 만듭니다.
					projectInfo.LocalProjectFolder = Path.Combine(projectInfo.LocalProjectFolder, projName);
					// This folder is nested inside localPath, so the later delete of localPath
					// removes both projects.
					FileBasedProject xml_project = new FileBasedProject(projectInfo);

					Common.SetProgressText(main.label_import_progress, "파일 변환 중...");
					// file을 추가합니다
					var xmlFiles = xml_project.AddFiles(new string[] { TEMP_FILE });
					// Runs the same Scan, Conversion, Split and generate sequence as the first
					// project, now on the merged file.
					xml_project.RunAutomaticTask(xmlFiles.GetIds(), "Sdl.ProjectApi.AutomaticTasks.Scan");
					var xml_sourceFiles = xml_project.GetSourceLanguageFiles();
					foreach (var sourceFile in xml_sourceFiles)
					{
						if (sourceFile.Role == FileRole.Translatable)
						{
							var ids = new Guid[] { sourceFile.Id };
							//conversiontask를 읽고
							var convTask = xml_project.RunAutomaticTask(ids, "Sdl.ProjectApi.AutomaticTasks.Conversion");
							Common.CheckTaskStatus(convTask, ref this.error);
							var split = xml_project.RunAutomaticTask(ids, "Sdl.ProjectApi.AutomaticTasks.Split");
							Common.CheckTaskStatus(split, ref this.error);
						}
					}

					// 최종 파일 생성하고 출력물 저장
					Common.SetProgressText(main.label_import_progress, "파일 생성 중...");
					// 값이 업데이트된 파일을 생성합니다
					var xml_targetFiles = xml_project.GetTargetLanguageFiles();
					var xml_generateTask = xml_project.RunAutomaticTask(xml_targetFiles.GetIds(), "Sdl.ProjectApi.AutomaticTasks.GenerateTargetTranslation");
					Common.CheckTaskStatus(xml_generateTask, ref this.error);

					TaskFileInfo[] outputFiles = xml_generateTask.OutputFiles;

					// 파일 카피
					Common.SetProgressText(main.label_import_progress, "저장 장소로 복사 중...");
					// Each output is saved as name_language plus its extension; if that exists,
					// (2), (3) and so on are appended until a free name is found.
					foreach (TaskFileInfo outputFile in outputFiles)
					{
						ProjectFile OSXMLFile = xml_project.GetFile(outputFile.ProjectFileId); // os xml 파일
						String rfilename = Path.GetFileNameWithoutExtension(OSXMLFile.Name) + "_" + OSXMLFile.Language;
						String fileext = Path.GetExtension(OSXMLFile.Name);

						String savepath = Path.Combine(savefolder, rfilename + fileext);
						int i = 2;
						while (File.Exists(savepath))
						{
							String postfix = string.Format("{0}({1})", rfilename, i++);
							savepath = Path.Combine(savefolder, postfix + fileext);
						}
						File.Copy(OSXMLFile.LocalFilePath, savepath);
					}
					// The path stays in localProjectFolders after deletion, and the
					// Directory.Exists check in the catch block skips it.
					Directory.Delete(localPath, true);

					index += 1;
					File.Delete(TEMP_FILE);

					// Integer percent of completed files, e.g. 2 of 3 gives 66.
					main.backgroundWorker_import.ReportProgress((index * 100) / total);
				}
				return true;
			}
			catch (Exception ex)
			{
				error = ex.Message;
				// Cleanup errors are swallowed so that the original exception is the one rethrown.
				try
				{
					if (File.Exists(TEMP_FILE))
						File.Delete(TEMP_FILE); //임시 파일 삭제
					// Deletes every recorded folder that still exists, including those of earlier
					// files.
					if (localProjectFolders.Count > 0)
						localProjectFolders.ForEach(x =>
						{
							if (Directory.Exists(x))
								Directory.Delete(x, true);
						});
				}
				catch
				{ }
				// 예외를 전파
				throw ex;
			}
		}
	}

}
