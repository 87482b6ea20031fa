/*
 * Turns source documents into per-language bilingual files and skeletons through the project
 * automation API. CheckExsist validates the file list and, when IDML files are present, opens the
 * one accompanying xlsx term sheet; this must happen before Export so the sheet is loaded and kept
 * out of the project. Export writes that sheet as an XML term table and builds a temporary project
 * to convert, split and pre-translate each file. It then runs XSLT stylesheets to get an
 * intermediate .xml and a .skeleton, converts the .xml through a second project, and writes one
 * .sdlxliff plus .skeleton per target language. Progress and cancellation go through the main
 * form's export background worker.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
using AST_Global;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;

#pragma warning disable CC0021 // Use nameof
namespace Trados_Sneaker
{
    class ExportXML : IDisposable
    {
        private bool disposed = false;

        /// <summary>
        /// Receives the temporary project folder from Common.SetProjectInfo during Export; Export
        /// deletes it at the end, whether it succeeds or fails.
        /// </summary>
        public string localProjectFolder = null;
        /// <summary>
        /// Overwritten by the second-stage project created for each source file, so after Export it
        /// holds the folder of the last one.
        /// </summary>
        public string localProjectFolder2 = null;
        public List<string> files = null;

        public string excelFile = null;
        public ClosedXML.Excel.XLWorkbook workbook = null;

        public List<string> xmls = new List<string>();
        /// <summary>
        /// Default message for when nothing was produced; each failing check or caught exception
        /// replaces it, and the caller reads it after a false return or a throw.
        /// </summary>
        public string error = "추출된 XML이 없습니다";

        /// <summary>
        /// Base folder handed to Common.SetProjectInfo; second-stage projects are placed by
        /// combining it with the first project's folder.
        /// </summary>
        private string path = Main.baseFolder;
        private List<DataRow> langs = null;
        private string codeColumn = null;
        private Main main = null;
        private string sourceLang = null;

        /// <summary>
        /// Serializes the collision-free naming and directory creation, and is passed by reference
        /// to Common.PreTranslate together with progressCnt.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// These three counters stay at -1 until Export fills them; progress is reported as
        /// progressCnt * 100 / totalCnt.
        /// </summary>
        private int langCnt = -1;
        private int totalCnt = -1;
        private int progressCnt = -1;

        /// <summary>
        /// Keeps the given file and language lists as they are; Dispose later clears the language
        /// list, which is the caller's own instance.
        /// </summary>
        public ExportXML(Main main, List<string> files, List<DataRow> langs, string codeColumn, string souceLang)
        {
            this.files = files;
            this.langs = langs;
            this.main = main;
            this.codeColumn = codeColumn;
            this.sourceLang = souceLang;
        }

        /// <summary>
        /// Reads every row of the list view; xlsx entries stay in the file list for CheckExsist.
        /// </summary>
        public ExportXML(Main main, ListView view, int column, List<DataRow> langs, string codeColumn, string souceLang)
        {
            files = new List<string>();
            // Each row contributes the text of subitem column, which must be a valid index on
            // every row or the indexer throws.
            foreach (ListViewItem item in view.Items) files.Add(item.SubItems[column].Text);

            this.main = main;
            this.langs = langs;
            this.codeColumn = codeColumn;
            this.sourceLang = souceLang;
        }

        public ExportXML(Main main, List<ListViewItem> items, int column, List<DataRow> langs, string codeColumn, string souceLang)
        {
            files = new List<string>();
            foreach (ListViewItem item in items) files.Add(item.SubItems[column].Text);

            this.main = main;
            this.langs = langs;
            this.codeColumn = codeColumn;
            this.sourceLang = souceLang;
        }

        ~ExportXML()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. With disposing true it empties the
        /// file, XML and language lists, drops the form and path references, and disposes the
        /// workbook if CheckExsist opened one that Export has not already released; the finalizer
        /// path only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;

                if (disposing)
                {
                    // dispose managed state (managed objects).
                    files.Clear();
                    xmls.Clear();
                    excelFile = null;
                    error = null;
                    path = null;
                    langs.Clear();
                    main = null;

                    if (workbook != null)
                    {
                        workbook.Dispose();
                        workbook = null;
                    }
                }
            }

            disposed = true;
        }

        /// <summary>
        /// Returns false with error set on the first failure. Every file must exist, and the first
        /// missing one stops the check. A list with IDML files needs exactly one xlsx, which is
        /// opened here; an xlsx without IDML is rejected; a list with neither passes.
        /// </summary>
        public bool CheckExsist()
        {
            foreach (string file in files)
            {
                if (!File.Exists(file))
                {
                    error = $@"{file} 파일이 없습니다";
                    return false;
                }
            }

            // Extensions are compared lower-cased and without the dot, so report.IDML and
            // report.idml both count.
            if (files.Any(file => Path.GetExtension(file).ToLower().Replace(".", string.Empty) == "idml"))
            {
                var excels = files.Where(file => Path.GetExtension(file).ToLower().Replace(".", string.Empty) == "xlsx");
                if (excels.Count() == 1) 
                {
                    try
                    {
                        excelFile = excels.First();
                        workbook = new ClosedXML.Excel.XLWorkbook(excelFile);
                    }
                    catch (Exception ex)
                    {
                        error = ex.Message;
                        return false;
                    }

                    return true;
                }
                else if (excels.Count() > 1)
                {
                    error = "OSD_table 엑셀 파일이 " + excels.Count() + "개 입니다. (1개여야 합니다)";
                    return false;
                }
                else
                {
                    error = @"OSD_table 엑셀 파일이 없습니다.";
                    return false;
                }
            }
            else if (files.Any(file => Path.GetExtension(file).ToLower().Replace(".", string.Empty) == "xlsx"))
            {
                error = @"엑셀과 함께 사용할 IDML 파일이 없습니다.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true on success; any failure, including cancellation through
        /// OperationCanceledException, sets error, removes the temporary project folder and
        /// rethrows. Stylesheets and the term table are addressed by paths relative to the current
        /// directory, so the process must run from the folder that contains xsls.
        /// </summary>
        public bool Export(string savefolder)
        {
            try
            {
                Common.SetProgressText(main.label_export_progress, "초기화 중...");

                // Set only when CheckExsist found IDML plus a term sheet; the sheet is converted
                // to XML for skeleton.xsl, and the workbook is released right after.
                if (workbook != null)
                {
                    var xDoc = new XDocument();
                    var root = new XElement("root");
                    xDoc.Add(root);

                    var sheet = workbook.Worksheets.First();
                    // Width comes from the last used column, so every row emits the same number of
                    // columns, with empty strings for blank cells.
                    var columnCount = sheet.LastColumnUsed().ColumnNumber();

                    // Every used row, the header row included, becomes one test element.
                    sheet.RowsUsed().ToList().ForEach(row =>
                    {
                        var rowRoot = new XElement("test");
                        for(int columnNumber = 1; columnNumber <= columnCount; columnNumber++)
                        {
                            // Element names come from the row-1 header cells, so each header must
                            // be a valid XML name or the XElement constructor throws; headers ID
                            // and Text give each row as <test><ID>..</ID><Text>..</Text></test>.
                            var col = new XElement(sheet.Cell(1, columnNumber).GetString());
                            col.SetValue(row.Cell(columnNumber).GetString());
                            rowRoot.Add(col);
                        }

                        root.Add(rowRoot);
                    });

                    xDoc.Save(@"xsls\idml\OSD_termbase.xml");

                    workbook.Dispose();
                    workbook = null;
                }

                // The term sheet, loaded by CheckExsist, never reaches the project as a source file.
                files = files.Where(file => file != excelFile).ToList();

                var trgLangs = new List<Language>();
                // Each language row's codeColumn value must be a culture name that CultureInfo
                // accepts; the first language becomes the project's target, so an empty list fails
                // at First().
                langs.ForEach(x => trgLangs.Add(new Language(CultureInfo.GetCultureInfo(x[codeColumn].ToString()))));

                var info = Common.SetProjectInfo(path, out this.localProjectFolder, trgLangs.First(), this.sourceLang);
                var project = new Sdl.ProjectAutomation.FileBased.FileBasedProject(info);
                Common.SetEmbeddedSize(project, 20);

                // Progress budget: three units per file per language plus one per file. For 2
                // files and 3 languages, fLCnt is 6 and totalCnt is 6 * 3 + 2 = 20, and each
                // conversion or split below adds 3 units.
                langCnt = langs.Count;
                var fCnt = files.Count;
                var fLCnt = langCnt * fCnt;
                var tCnt = 3;
                totalCnt = fLCnt * tCnt;
                totalCnt += files.Count;

                progressCnt = 0;
                main.backgroundWorker_export.ReportProgress(progressCnt);

                Common.SetProgressText(main.label_export_progress, "파일 입력 중...");
                var projectFiles = project.AddFiles(files.ToArray());
                project.RunAutomaticTask(projectFiles.GetIds(), AutomaticTaskTemplateIds.Scan);

                Common.SetProgressText(main.label_export_progress, "사전 번역 설정 중...");
                Common.SetPreTranslate(project, 100, Sdl.ProjectAutomation.Settings.TranslationUpdateMode.OverwriteNoneExact, Sdl.ProjectAutomation.Settings.NoTranslationMemoryMatchFoundAction.LeaveTargetEmpty); // 100% 일치 검색

                Common.SetProgressText(main.label_export_progress, "TM 설정 중...");
                Common.SetMasterTms(project, new List<Language>() { trgLangs.First() }, null);

                var sourceFiles = project.GetSourceLanguageFiles();
                foreach (var sourceFile in sourceFiles)
                {
                    // Cancellation is checked once per source file, before its conversion starts.
                    if (main.backgroundWorker_export.CancellationPending) throw new OperationCanceledException();
                    // A file that is not translatable aborts the whole export with an exception.
                    if (sourceFile.Role == FileRole.Translatable)
                    {
                        Common.SetProgressText(main.label_export_progress, "파일 변환 중...");
                        var fileIds = new Guid[] { sourceFile.Id };
                        var conTask = project.RunAutomaticTask(fileIds, AutomaticTaskTemplateIds.Conversion);
                        Common.CheckTaskStatus(conTask, ref error);
                        progressCnt += langCnt;
                        main.backgroundWorker_export.ReportProgress(progressCnt * 100 / totalCnt);

                        Common.SetProgressText(main.label_export_progress, "번역 언어 생성 중...");
                        var splTask = project.RunAutomaticTask(fileIds, AutomaticTaskTemplateIds.Split);
                        Common.CheckTaskStatus(splTask, ref error);
                        progressCnt += langCnt;
                        main.backgroundWorker_export.ReportProgress(progressCnt * 100 / totalCnt);
                    }
                    else throw new Exception(sourceFile.LocalFilePath + " 파일을 변환 할 수 없습니다!");
                }

                Common.SetProgressText(main.label_export_progress, "사전 번역 중...");
                // Only files of the first target language are pre-translated; the other languages
                // are produced later by copying with a changed target-language attribute.
                List<ProjectFile> trgFiles = project.GetTargetLanguageFiles().Where(x => x.Language.Equals(trgLangs.First())).ToList();
                Common.PreTranslate(project, trgFiles, ref sync, ref progressCnt, totalCnt, main.backgroundWorker_export, ref error);

                Common.SetProgressText(main.label_export_progress, "XML 파일 생성 중...");
                List<ProjectFile> transFiles = project.GetTargetLanguageFiles().Where(x => x.Language.Equals(trgLangs.First())).ToList();
                foreach (var source in sourceFiles)
                {
                    if (main.backgroundWorker_export.CancellationPending) throw new OperationCanceledException();
                    // Matches by stripping a trailing .sdlxliff and comparing with the source
                    // path, so doc.idml.sdlxliff pairs with doc.idml; First throws if no target
                    // file matches.
                    var projectFile = transFiles.First(x =>
                    {
                        var path = x.SourceFile.LocalFilePath;
                        if (Path.GetExtension(path) == ".sdlxliff") path = path.Substring(0, path.Length - ".sdlxliff".Length);
                        return path == source.LocalFilePath;
                    });

                    var baseUri = new Uri(new FileInfo(Path.GetDirectoryName(projectFile.LocalFilePath)).FullName);

                    var xml = XDocument.Load(projectFile.LocalFilePath);
                    // Looks for the first external-file element under the reference of the first
                    // file header; name() compares qualified names and ignores the namespace URI.
                    var file = xml.Root.XPathSelectElement("*[name()='file'][1]/*[name()='header'][1]/*[name()='reference'][1]//*[name()='external-file'][1]");
                    if(file != null)
                    {
                        // When found, the source file is copied to savefolder/<name>/<name><ext>
                        // and the stylesheet is told that path.
                        var dir = Path.Combine(savefolder, Path.GetFileNameWithoutExtension(source.LocalFilePath));
                        var name = Path.GetFileNameWithoutExtension(source.LocalFilePath);
                        // Path.GetExtension already includes the dot, so .idml becomes ..idml here
                        // and the Replace restores .idml.
                        var ext = "." + Path.GetExtension(source.LocalFilePath);
                        ext = ext.Replace("..", ".");
                        var target = Path.Combine(dir, name + ext);
                        lock (sync)
                        {
                            // Existing targets get a counter suffix: doc.idml, then doc(2).idml,
                            // doc(3).idml and so on until a free name is found.
                            int id = 2;
                            while (File.Exists(target))
                            {
                                var fileName = string.Format("{0}({1})", name, id++);
                                target = Path.Combine(dir, fileName + ext);
                            }
                            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                        }

                        // 바이너리 파일 복사
                        File.Copy(source.LocalFilePath, target, true);
                        var paramDic = new Dictionary<string, string>() { { "externalPath", target } };
                        // 05-identity.xsl rewrites the target file in place, receiving the copied
                        // file's path as externalPath.
                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\05-identity.xsl", FileMode.Open, FileAccess.Read),
                            projectFile.LocalFilePath,
                            projectFile.LocalFilePath,
                            paramDic);
                    }

                    var outfile = Path.ChangeExtension(projectFile.LocalFilePath, ".xml");
                    // Both outputs sit next to the target file: doc.idml.sdlxliff gives
                    // doc.idml.xml and doc.idml.skeleton.
                    var skelfile = Path.ChangeExtension(projectFile.LocalFilePath, ".skeleton");
                    // Target file of the converted .xml in the second project; stays null until
                    // that project converts it.
                    string sourceFile2 = null;

                    // 추가작업. XLIFF XML 추출
                    if (source.LocalFilePath.EndsWith(".idml", StringComparison.OrdinalIgnoreCase))
                    {
                        // IDML의 sdlxliff 변환 결과 파일 입력
                        var idmlSdlxliff = Path.ChangeExtension(projectFile.LocalFilePath, ".xml");

                        // IDML 전용 전처리모드
                        var paramDic = new Dictionary<string, string>() { { "codexml", new FileInfo(@"xsls\idml\codes.xml").FullName } };
                        // idmlSdlxliff and outfile are the same path, since both change the
                        // target's extension to .xml; skeleton.xsl and translate.xsl then read
                        // this intermediate.
                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\idml\cheat.xsl", FileMode.Open, FileAccess.Read),
                            projectFile.LocalFilePath,
                            idmlSdlxliff,
                            paramDic);

                        // IDML전용 추출모드
                        paramDic = new Dictionary<string, string>() { { "osdfile", new FileInfo(@"xsls\idml\OSD_termbase.xml").FullName } };
                        // skeleton.xsl gets the path of the term table written at the start of
                        // Export when a term sheet was loaded.
                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\idml\skeleton.xsl", FileMode.Open, FileAccess.Read),
                            idmlSdlxliff,
                            skelfile,
                            paramDic);

                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\idml\translate.xsl", FileMode.Open, FileAccess.Read),
                            idmlSdlxliff,
                            outfile,
                            null);
                    }
                    else
                    {
                        // Other formats skip preprocessing: the translated .xml and the skeleton
                        // are both derived straight from the target file.
                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\02-translate.xsl", FileMode.Open, FileAccess.Read),
                            projectFile.LocalFilePath,
                            outfile,
                            null);

                        Common.ExecuteXslt(baseUri,
                            new FileStream(@"xsls\03-skeleton.xsl", FileMode.Open, FileAccess.Read),
                            projectFile.LocalFilePath,
                            skelfile,
                            null);
                    }

                    // 2차
                    var info2 = Common.SetProjectInfo(Path.Combine(path, this.localProjectFolder), out this.localProjectFolder2, trgLangs.First(), this.sourceLang);
                    // A new second project, created for each source file under the first project's
                    // folder, takes the generated .xml as its source.
                    var project2 = new Sdl.ProjectAutomation.FileBased.FileBasedProject(info2);
                    Common.SetEmbeddedSize(project2, 80);

                    var projectFiles2 = project2.AddFiles(new string[] { outfile });
                    project2.RunAutomaticTask(projectFiles2.GetIds(), AutomaticTaskTemplateIds.Scan);

                    Common.SetPreTranslate(project2, 100, Sdl.ProjectAutomation.Settings.TranslationUpdateMode.OverwriteNoneExact, Sdl.ProjectAutomation.Settings.NoTranslationMemoryMatchFoundAction.LeaveTargetEmpty); // 100% 일치 검색
                    Common.SetMasterTms(project2, new List<Language>() { trgLangs.First() }, null);

                    var sourceFiles2 = project2.GetSourceLanguageFiles();

                    // With outfile as the only file added, sourceFile2 ends as that file's
                    // first-language target path.
                    foreach (var sourceFile in sourceFiles2)
                    {
                        if (sourceFile.Role == FileRole.Translatable)
                        {
                            var fileIds = new Guid[] { sourceFile.Id };
                            var conTask = project2.RunAutomaticTask(fileIds, AutomaticTaskTemplateIds.Conversion);
                            Common.CheckTaskStatus(conTask, ref error);

                            var splTask = project2.RunAutomaticTask(fileIds, AutomaticTaskTemplateIds.Split);
                            Common.CheckTaskStatus(splTask, ref error);

                            var outfiles = project2.GetTargetLanguageFiles().Where(x => x.Language.Equals(trgLangs.First())).ToList();
                            var outfile2 = outfiles.First(x =>
                            {
                                var path = x.SourceFile.LocalFilePath;
                                if (Path.GetExtension(path) == ".sdlxliff") path = path.Substring(0, path.Length - ".sdlxliff".Length);
                                return path == sourceFile.LocalFilePath;
                            });

                            sourceFile2 = outfile2.LocalFilePath;
                        }
                        else throw new Exception(sourceFile.LocalFilePath + " 파일을 변환 할 수 없습니다!");
                    }

                    // Each target language gets its own copy of the skeleton and of the
                    // second-stage sdlxliff, differing only in the target-language attribute.
                    foreach (var trgLang in trgLangs)
                    {
                        // Two extensions are stripped: doc.idml.sdlxliff gives doc, so for ko-KR
                        // the output is savefolder/doc/ko-KR/doc_ko-KR.sdlxliff, with a (2), (3)
                        // suffix if that name is taken.
                        var dir = Path.Combine(savefolder, Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(projectFile.LocalFilePath)));
                        dir = Path.Combine(dir, trgLang.LanguageCode);
                        var name = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(projectFile.LocalFilePath)) + "_" + trgLang.LanguageCode;
                        var ext = ".sdlxliff";
                        var target = Path.Combine(dir, name + ext);
                        lock (sync)
                        {
                            int id = 2;
                            while (File.Exists(target))
                            {
                                var fileName = string.Format("{0}({1})", name, id++);
                                target = Path.Combine(dir, fileName + ext);
                            }
                            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
                        }

                        var xDoc = XDocument.Load(skelfile, LoadOptions.PreserveWhitespace);
                        // The root's first child must exist and, in the skeleton, already carry
                        // target-language, since Attribute returns null otherwise and SetValue
                        // then throws.
                        var xEleSkel = xDoc.Root.Elements().FirstOrDefault();
                        if (xEleSkel == null) throw new Exception(skelfile + @" 파일의 구조가 잘못되었습니다");
                        xEleSkel.Attribute("target-language").SetValue(trgLang.LanguageCode);
                        xDoc.Save(Path.ChangeExtension(target, ".skeleton"), SaveOptions.DisableFormatting);
                        
                        var xDoc2 = XDocument.Load(sourceFile2, LoadOptions.PreserveWhitespace);
                        var xEle2 = xDoc2.Root.Elements().FirstOrDefault();
                        if (xEle2 == null) throw new Exception(sourceFile2 + @" 파일의 구조가 잘못되었습니다");
                        // SetAttributeValue adds the attribute if it is missing, unlike the
                        // skeleton step.
                        xEle2.SetAttributeValue("target-language", trgLang.LanguageCode);
                        xDoc2.Save(target, SaveOptions.DisableFormatting);

                        lock (sync)
                        {
                            progressCnt++;
                            main.backgroundWorker_export.ReportProgress(progressCnt * 100 / totalCnt);
                        }
                    }
                }

                // The temporary project folder is removed only after every file is written.
                Directory.Delete(localProjectFolder, true);

                return true;
            }
            catch (Exception ex)
            {
                this.error = ex.Message;

                try
                {
                    // Cleanup is best-effort: an error while deleting is swallowed so the original
                    // exception still propagates.
                    if (localProjectFolder != null && Directory.Exists(localProjectFolder)) Directory.Delete(localProjectFolder, true);
                }
                catch { }

                throw ex;
            }
        }
    }
}
