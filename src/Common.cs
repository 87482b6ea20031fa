/*
 * Static helpers that build a translation project description, set its pre-translation, XLIFF
 * embedding and translation memory options, run the translate task file by file with progress
 * reporting, and run Saxon XSLT transforms. Each settings helper reads the project's settings or
 * provider configuration, changes it and writes it back, so it only affects tasks run after it.
 * PreTranslate checks every task through CheckTaskStatus, which throws for any status other than
 * Completed, so one failing file ends the loop. SetProgressText lets background code update a
 * label on the form's UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Resolvers;
using System.Xml.Xsl;

using System.Windows.Forms;
using Sdl.Core.Globalization;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using Sdl.ProjectAutomation.Settings;


using Saxon.Api;

namespace Trados_Sneaker
{
    class Common
    {
        public Common()
        {
        }

        /// <summary>
        /// Invoke runs the assignment on the thread that owns the form and blocks until it is done,
        /// so a background worker can call this directly.
        /// </summary>
        public static void SetProgressText(Label label, string text)
        {
            Form form = label.FindForm();
            form.Invoke(new MethodInvoker(delegate
            {
                label.Text = text;
            }));
        }

        /// <summary>
        /// The stylesheet is compiled again on every call. The DOM result is closed and not
        /// returned, so the only lasting output is whatever the stylesheet writes itself, with
        /// savePath handed to it as the "output" parameter. The uri becomes the input's base URI.
        /// </summary>
        public static void ExecuteXslt(Uri uri, Stream xslStream, string inputPath, string savePath, Dictionary<string, string> paramList = null)
        {
            Processor proc = new Processor();
            XsltCompiler compiler = proc.NewXsltCompiler();
            XsltExecutable xexecutable = compiler.Compile(xslStream);
            DomDestination outputTarget = new DomDestination();
            using (FileStream inputStream = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
            {
                XsltTransformer transformer = xexecutable.Load();
                transformer.SetInputStream(inputStream, uri);
                if (paramList != null)
                {
                    // Every value has its backslashes turned into forward slashes, for example
                    // C:\a\b.xml becomes C:/a/b.xml. Values that are not paths are changed the
                    // same way.
                    paramList.ToList().ForEach(x => transformer.SetParameter(new QName(x.Key), new XdmAtomicValue(x.Value.Replace("\\", "/"))));
                }
                // Set after the caller's parameters, so this replaces any caller entry named
                // "output".
                transformer.SetParameter(new QName("output"), new XdmAtomicValue(savePath.Replace("\\", "/")));
                transformer.Run(outputTarget);
                transformer.Reset();
            }
            outputTarget.Close();
        }

        /// <summary>
        /// The status name only reaches errorLog when the task did not complete. A Completed task
        /// returns without touching errorLog. Otherwise the thrown text is the task messages joined
        /// by ", ", a line break, and the messages of any exceptions attached to them.
        /// </summary>
        public static void CheckTaskStatus(AutomaticTask task, ref string errorLog)
        {
            string errorString = null;
            switch (task.Status)
            {
                case TaskStatus.Assigned:
                    errorString = "Assigned";
                    break;
                case TaskStatus.Cancelled:
                    errorString = "Cancelled";
                    break;
                case TaskStatus.Cancelling:
                    errorString = "Cancelling";
                    break;
                case TaskStatus.Completed:
                    errorString = "Completed";
                    break;
                case TaskStatus.Created:
                    errorString = "Created";
                    break;
                case TaskStatus.Failed:
                    errorString = "Failed";
                    break;
                case TaskStatus.Invalid:
                    errorString = "Invalid";
                    break;
                case TaskStatus.Rejected:
                    errorString = "Rejected";
                    break;
                case TaskStatus.Started:
                    errorString = "Started";
                    break;
                default:
                    errorString = "Unknown";
                    break;
            }

            List<string> msg = new List<string>();
            List<string> error = new List<string>();
            if (task.Messages != null)
            {
                task.Messages.ToList().ForEach(x =>
                {
                    msg.Add(x.Message);
                    if (x.Exception != null)
                        error.Add(x.Exception.Message);
                });
            }
            if (task.Status != TaskStatus.Completed)
            {
                errorLog = errorString;
                throw new Exception(string.Join(", ", msg.ToArray()) + "\r\n" + string.Join(", ", error.ToArray()));
            }
        }

        public static ProjectInfo SetProjectInfo(string taskFolder, out string localProjectFolder, Language firstLang, string sourceLang = "en-GB")
        {
            // Fourteen digits down to the second, so two projects created in the same second get
            // the same name and folder.
            string projectName = DateTime.Now.ToString("yyyyMMddHHmmss");
            ProjectInfo info = new ProjectInfo
            {
                Name = projectName,
                Description = "This is a programmatically created project.",
                DueDate = DateTime.Now.AddDays(3)
            };
            localProjectFolder = Path.Combine(taskFolder, projectName);
            info.LocalProjectFolder = localProjectFolder;
            // GetCultureInfo throws when sourceLang is not a known culture name.
            Language lang = new Language(System.Globalization.CultureInfo.GetCultureInfo(sourceLang));
            info.SourceLanguage = lang;
            // The project gets exactly one target language.
            info.TargetLanguages = new[] { firstLang };

            return info;
        }

        /// <summary>
        /// With the defaults, only 100% matches are applied, existing translations are kept, and
        /// targets stay empty when no match is found.
        /// </summary>
        public static void SetPreTranslate(FileBasedProject project, int minimumMatchScore = 100, TranslationUpdateMode overwriteExistingTranslation = TranslationUpdateMode.IgnoreWhenTranslated, NoTranslationMemoryMatchFoundAction copySourceToTarget = NoTranslationMemoryMatchFoundAction.LeaveTargetEmpty)
        {
            var projectSettings = project.GetSettings();

            TranslateTaskSettings translateTaskSettings = projectSettings.GetSettingsGroup<TranslateTaskSettings>();
            translateTaskSettings.MinimumMatchScore.Value = minimumMatchScore;
            translateTaskSettings.TranslationOverwriteMode.Value = overwriteExistingTranslation;
            translateTaskSettings.NoTranslationMemoryMatchFoundAction.Value = copySourceToTarget;

            project.UpdateSettings(projectSettings);
        }

        public static void SetEmbeddedSize(FileBasedProject project, int maxSize = 20)
        {
            var projectSettings = project.GetSettings();

            // The settings group is looked up by its fixed identifier string, and maxSize is
            // stored unchanged.
            var xliffSettings = projectSettings.GetSettingsGroup("SDL XLIFF 1.0 v 1.0.0.0");
            xliffSettings.GetSetting<int>("MaximumFileEmbed").Value = maxSize;

            project.UpdateSettings(projectSettings);
        }

        /// <summary>
        /// Files are translated one at a time, so an exception from CheckTaskStatus skips the rest.
        /// Progress is shared through sync and progressCnt. For example, progressCnt 3 of totalCnt
        /// 8 reports 300 / 8 = 37 after integer division.
        /// </summary>
        public static void PreTranslate(FileBasedProject project, List<ProjectFile> targetFiles, ref object sync, ref int progressCnt, int totalCnt, System.ComponentModel.BackgroundWorker worker, ref string errorLog)
        {
            foreach (var targetFile in targetFiles)
            {
                AutomaticTask task = project.RunAutomaticTask(new[] { targetFile.Id }, AutomaticTaskTemplateIds.Translate);
                CheckTaskStatus(task, ref errorLog);
                if (worker != null)
                {
                    lock (sync)
                    {
                        progressCnt += 1;
                        worker.ReportProgress((progressCnt * 100 / totalCnt));
                    }
                }
            }
        }

        /// <summary>
        /// First the project-wide cascade is emptied, and the TM at path is added if that file
        /// exists. A null path fails File.Exists and leaves the cascade empty.
        /// </summary>
        public static void SetMasterTms(FileBasedProject project, List<Language> langs = null, string path = null)
        {
            TranslationProviderConfiguration tpConfig = project.GetTranslationProviderConfiguration();
            var list = tpConfig.Entries;
            if (list != null)
            {
                // Removing from the end keeps the remaining indices valid while the list shrinks.
                for (int i = list.Count - 1; i >= 0; i--)
                    list.RemoveAt(i);
                if (File.Exists(path))
                    list.Add(new TranslationProviderCascadeEntry(path, true, true, true));

                project.UpdateTranslationProviderConfiguration(tpConfig);
            }

            if (langs == null)
                return;

            // Each language's TM is looked for beside the main TM. With path D:\tm\main.sdltm, the
            // file searched is D:\tm\ followed by the language's string form and ".sdltm".
            path = Path.GetDirectoryName(path);
            foreach (Language lang in langs)
            {
                TranslationProviderConfiguration langTpConfig = project.GetTranslationProviderConfiguration(lang);
                if (langTpConfig != null)
                {
                    var langList = langTpConfig.Entries;
                    if (langList != null)
                    {
                        for (int i = langList.Count - 1; i >= 0; i--)
                            langList.RemoveAt(i);
                        // If the folder or the file is missing, the language's cascade is still
                        // saved, now empty.
                        if (Directory.Exists(path))
                        {
                            var tmPath = Path.Combine(path, $"{lang.ToString()}.sdltm");
                            if (File.Exists(tmPath))
                                langList.Add(new TranslationProviderCascadeEntry(tmPath, true, true, true));
                        }
                        project.UpdateTranslationProviderConfiguration(lang, langTpConfig);
                    }
                }
            }
        }
    }
}
