/*
 * Adds C++ source, header, dialog and resource files for a DAQmx task to a Visual C++ project as a
 * Visual Studio add-item wizard. Execute checks the six target file names are free, shows a
 * two-step dialog to pick a project task, a global task or every task, and then generates code.
 * The task is loaded either from the .mxb file beside a project task class or by its global name.
 * GenerateUserCodeItems renders one template six times, each time pointing the recipe dictionary
 * at a different section. The shared _templateName field sets the output file and class names, and
 * the batch path overwrites it for each task.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using EnvDTE;
using NationalInstruments;
using NationalInstruments.DAQmxUtil;
using NationalInstruments.MeasurementStudio;
using NationalInstruments.MeasurementStudio.Max;
using NationalInstruments.MeasurementStudio.Text;
using NationalInstruments.MeasurementStudio.Tools;
using NationalInstruments.MeasurementStudio.AssistantFramework;
using NationalInstruments.MeasurementStudio.WizardFramework;
using NationalInstruments.MeasurementStudio.Interfaces80;
using NationalInstruments.MeasurementStudio.Interfaces86;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
    /// <summary>
    /// COM-visible so Visual Studio can create the wizard through this ProgID and GUID.
    /// </summary>
    [System.Runtime.InteropServices.ProgIdAttribute("NationalInstruments.MeasurementStudio.Tools.VC.DAQmx.AddUserCodeWizard.2008")]
    [System.Runtime.InteropServices.GuidAttribute("93695932-A0A0-4f7e-AD3A-A988287F17D8")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class AddUserCodeWizard : DTWizard
    {
        #region Private Members

        private const string DAQTaskHelpKeyWord = "FUseDAQTask";
        private const int RequiredComponentsIndex = 0;

        private const string DAQMX_TASK_TEMPLATE = "DAQmxTask.mxb";

        private const string HeaderExtension = ".h";
        private const string CppExtension = ".cpp";
        private const string RCExtension = ".rc";
        private const string DlgName = "Dlg";
        private const string DlgResourceName = "DlgResource";
        private const string CPrefix = "C";
        private const string Dot = ".";

        /// <summary>
        /// Classes derived from this base are listed as project tasks, and the global path also
        /// passes this name as the task name.
        /// </summary>
        private const string TaskBaseClassName = "NI::CNiDAQmxTask";

        /// <summary>
        /// Relative to the assistant directory; the constructor joins the two into
        /// _templateSourceDirectory.
        /// </summary>
        private const string TemplatesDirectory = @"DAQ Assistant\codeGen\VS2008\";
        private const string TemplateFileName = "DaqAssistantCppExampleCode.aspx";

        /// <summary>
        /// Each suffix below is appended to the recipe's base template name to pick one section of
        /// the shared template, e.g. base "X" gives "XDlgHeader".
        /// </summary>
        private const string DlgHeaderTemplateExtension = "DlgHeader";
        private const string DlgResourceTemplateExtension = "DlgResource";
        private const string DlgResourceHeaderTemplateExtension = "DlgResourceHeader";
        private const string DlgSourceTemplateExtension = "DlgSource";
        private const string HeaderTemplateExtension = "Header";
        private const string SourceTemplateExtension = "Source";

        /// <summary>
        /// Keys under which values go into the code generator cache or the recipe dictionary that
        /// the template reads.
        /// </summary>
        private const string IsEvalOrBetaCacheKey = "IsEvalOrBeta";
        private const string RuntimeVersionCacheKey = "RuntimeVersion";
        private const string TemplateNameKey = "TemplateName";
        private const string HeaderFileIncludeKey = "HeaderFileInclude";
        private const string TaskNameKey = "TaskName";
        private const string ConstructorArgumentsKey = "ConstructorArguments";
        private const string InputFilePathCacheKey = "InputFilePath";
        private const string NamespaceCacheKey = "NamespaceName";
        private const string ClassNameCacheKey = "ClassName";
        private const string FileNameCacheKey = "FileName";
        private const string ArgumentsCacheKey = "Arguments";
        private const string InsertTabsCacheKey = "InsertTabs";
        private const string TabSizeCacheKey = "TabSize";
        private const string IsMaxTaskCacheKey = "IsMaxTask";
        private const string MaxTaskNameCacheKey = "MaxTaskName";
        private const string ExampleCodeRecipeCacheKey = "ExampleCodeRecipe";

        private const string HeaderFileIncludeFormat = "#include \"{0}\"";
        /// <summary>
        /// Becomes the ConstructorArguments entry for global tasks, with the task's own name put
        /// into the quotes.
        /// </summary>
        private const string GlobalTaskCreationStatementFormat = "CNiDAQmxSystem::LoadTask(\"{0}\")";

        /// <summary>
        /// Set from the dialog; for a project task this is a class name, for a global task a task
        /// name.
        /// </summary>
        private string _taskName;
        private SelectTaskStep.TaskType _taskType;
        private Boolean _addAllTasks;
        private string[] _requiredComponents;
        /// <summary>
        /// Base for every output file name and generated class name; AddAllTasksUserCode replaces
        /// it for each task it processes.
        /// </summary>
        private string _templateName;
        private string _templateSourceDirectory;
        /// <summary>
        /// Must be set before any file is added, because AddUserCodeItemFromTemplate adds every
        /// generated file to this collection.
        /// </summary>
        private EnvDTE.ProjectItems _projectItems;
        private Dictionary<string, string> _substitutions = new Dictionary<string, string>();
        #endregion

        private IMsProjectHelper _projectHelper;
        private IMsProduct _productService;
        private IMsDirectories _directoryService;

        public AddUserCodeWizard()
            : base()
        {
            // The backslash is ensured so that appending the relative templates path gives a valid
            // path.
            _templateSourceDirectory = StringUtility.EnsureTrailingBackslash(Config.MaxAssistantDirectory) + TemplatesDirectory;
        }

        override protected EnvDTE.wizardResult Execute(Object[] contextParameters, Object[] customParameters)
        {
            // Fewer than six context parameters fails here, before AddItemWizardInfo reads them.
            ParameterCheck.ValidateLengthAtLeast(contextParameters, 6, "contextParameters");
            ParameterCheck.ValidateNotNull(customParameters, "customParameters");

            AddItemWizardInfo wizardInfo = new AddItemWizardInfo(contextParameters);
            // For an item named "Acquire.h" this gives "Acquire", so the files checked below are
            // Acquire.cpp, Acquire.h, AcquireDlg.cpp, AcquireDlg.h, AcquireDlg.rc and
            // AcquireDlgResource.h.
            _templateName = Path.GetFileNameWithoutExtension(wizardInfo.ItemName);
            _projectHelper = (IMsProjectHelper)GetService(typeof(IMsProjectHelper));
            _productService = (IMsProduct)GetService(typeof(IMsProduct));
            _directoryService = (IMsDirectories)GetService(typeof(IMsDirectories));

            _projectHelper.Initialize(wizardInfo.ProjectItems.ContainingProject);

            string cppFileName = _templateName + CppExtension;
            string headerFileName = _templateName + HeaderExtension;
            string dlgCppFileName = _templateName + DlgName + CppExtension;
            string dlgHeaderFileName = _templateName + DlgName + HeaderExtension;
            string dlgRCFileName = _templateName + DlgName + RCExtension;
            string dlgResourceHeaderFileName = _templateName + DlgResourceName + HeaderExtension;
            // If any of these already exists, the helper's non-success result is returned and
            // nothing is generated.
            wizardResult result = WizardHelper.CheckFilesExist(_projectHelper, cppFileName, headerFileName,
                dlgCppFileName, dlgHeaderFileName, dlgRCFileName, dlgResourceHeaderFileName);
            if (result != wizardResult.wizardResultSuccess)
            {
                return result;
            }

            InitializeCustomParameterInfo(customParameters);

            string taskTemplateName = Path.GetFileNameWithoutExtension(wizardInfo.ItemName);
            // The item name becomes a class name, so one the language service rejects stops the
            // wizard with an exception.
            if (!_projectHelper.LanguageService.IsValidClassName(taskTemplateName))
            {
                throw new MStudioException(String.Format(Resources.AddItemWizard_InvalidIdentifier, taskTemplateName),
                            Resources.ChoseAnotherName, ErrorType.Framework);
            }

            // Runs before ShowDialog, whose task step lists the classes derived from the task base
            // class.
            _projectHelper.RefreshCodeTypeCache();

            result = ShowDialog();
            if (result != wizardResult.wizardResultSuccess)
            {
                return result;
            }

            _projectItems = wizardInfo.ProjectItems;
            result = AddUserCodeItems();
            if (result != wizardResult.wizardResultSuccess)
            {
                return result;
            }

            // Required components are added only after the files were generated successfully; the
            // project helper must be the VC 2008 helper for this cast.
            WizardHelper.AddRequiredVCComponents(this, (IMsVCProjectHelper2008)_projectHelper.SpecificProjectHelper,
                _requiredComponents, false);
            return wizardResult.wizardResultSuccess;
        }

        private void InitializeCustomParameterInfo(Object[] customParameters)
        {
            // Every custom parameter from the wizard's .vsz entry is treated as a required
            // component name.
            ParameterCheck.ValidateLengthAtLeast(customParameters, 1, "customParameters");
            if(customParameters.Length < 1)
            {
                throw new MStudioException(Resources.AddItemWizard_WizardError,
                    Resources.AddItemWizard_VSZFileError, ErrorType.Framework);
            }

            _requiredComponents = new string[customParameters.Length];
            for (int i = 0; i < _requiredComponents.Length; i++)
            {
                // An entry that is not a string is stored as null.
                _requiredComponents[i] = customParameters[i] as string;
            }
        }

        private wizardResult ShowDialog()
        {
            wizardResult result = wizardResult.wizardResultSuccess;

            // Both steps read and write this dictionary; after the dialog closes, the chosen task
            // type, name and all-tasks flag are read from it.
            Dictionary<string, object> settings = new Dictionary<string, object>();
            List<WizardStep> wizardSteps = new List<WizardStep>();
            wizardSteps.Add(new SelectTaskStep(this, settings, DAQTaskHelpKeyWord,
                DAQmxUtil.QueryList.GetTaskQuery().GetNames(), _projectHelper.GetCodeItemsDerivedFrom(TaskBaseClassName).ToArray(),
                SelectTaskStepControl.SelectionStyle.ExistingTasks));

            // Same naming as the ClassName entry in AddItemsToCache, e.g. "Acquire" becomes
            // "CAcquire", so the summary shows the class that will be generated.
            string newUserCodeName = _projectHelper.LanguageService.CreateSafeName(CPrefix + _templateName);
            string summaryText = String.Format(Resources.TaskCodeGeneration_UserCodeSummary, newUserCodeName);
            wizardSteps.Add(new SummaryStep(this, settings, summaryText, DAQTaskHelpKeyWord));

            using (WizardDialog wizardDialog = new WizardDialog(this, Resources.NewUserCodeTitle, wizardSteps))
            {
                result = wizardDialog.ShowDialog();

                // On cancel or failure the settings are not read, and the task fields keep their
                // previous values.
                if (result == wizardResult.wizardResultSuccess)
                {
                    _taskType = (SelectTaskStep.TaskType)settings[SelectTaskStep.TaskTypeSetting];
                    _taskName = (String)settings[SelectTaskStep.SelectedItemSetting];
                    _addAllTasks = (Boolean)settings[SelectTaskStep.AllTasksSetting];
                }
            }
            return result;
        }

        private wizardResult AddUserCodeItems()
        {
            // The all-tasks choice takes precedence over the selected task type.
            if (_addAllTasks)
            {
                return AddAllTasksUserCode();
            }

            if(_taskType == SelectTaskStep.TaskType.Project)
            {
                return AddProjectTaskUserCode(_taskName);
            }
            else if (_taskType == SelectTaskStep.TaskType.Global)
            {
                return AddGlobalTaskUserCode(_taskName);
            }
            // A task type other than project or global adds nothing yet still reports success.
            return wizardResult.wizardResultSuccess;
        }

        private wizardResult AddProjectTaskUserCode(string taskName)
        {
            // Get MXB Path
            EnvDTE.ProjectItem taskItem = _projectHelper.GetItemContaining(taskName);
            // The task data lives in an .mxb file named after the file holding the class, e.g.
            // "MyTask.h" leads to "MyTask.mxb".
            EnvDTE.ProjectItem mxbItem = _projectHelper.GetItem(Path.GetFileNameWithoutExtension(taskItem.Name) + ".mxb");
            if (mxbItem == null)
            {
                throw new MStudioException(Resources.CantGetProjectItem
                    + Path.GetFileNameWithoutExtension(taskItem.Name) + ".mxb", PublicResources.ContactNationalInstruments, ErrorType.Framework);
            }

            // DTE file name indexes start at 1, so this is the item's first file on disk.
            MxbFile mxbFile = MxbFile.CreateFromFile(mxbItem.get_FileNames(1));
            using (MxwTask mxwTask = MxwTask.CreateFromMxbFile(mxbFile))
            {
                string correctTaskName = _projectHelper.LanguageService.CreateSafeName(taskName);
                // The header include brings in the task's own class file; an empty constructor
                // argument leaves ConstructorArguments empty in the template.
                return GenerateUserCodeItems(correctTaskName, mxwTask, String.Format(HeaderFileIncludeFormat, taskItem.Name), String.Empty);
            }
        }

        private void AddUserCodeItemFromTemplate(IMsAspCodeGeneratorManager codeGenerator, string templateSourceName, string fileName, bool openInEditor)
        {
            // Every call renders the same template; which section comes out depends on the
            // TemplateName entry AddItemsToCache set just before.
            string templateSourcePath = _templateSourceDirectory + templateSourceName;
            string templateDestinationPath = WizardHelper.TempFolder + fileName;
            string newFileContents = codeGenerator.Generate(templateSourcePath);

            newFileContents = FixEncoding(newFileContents);
            // The output is written as UTF-16 to a temporary file, then AddFromTemplate adds it to
            // the project under the target file name.
            File.WriteAllText(templateDestinationPath, newFileContents, Encoding.Unicode);

            EnvDTE.ProjectItem newItem = _projectItems.AddFromTemplate(templateDestinationPath, fileName);
            if (newItem != null)
            {
                // Recorded in NewItems only when Visual Studio returned an item; the resource
                // script and resource header are not opened in an editor.
                NewItems.Add(newItem);
                if(openInEditor)
                {
                    EnvDTE.Window itemWindow = newItem.Open(EnvDTE.Constants.vsViewKindPrimary);
                    itemWindow.Activate();
                }
            }
        }

        /// <summary>
        /// Treats each character as a byte in the system code page, reads those bytes as UTF-8 and
        /// returns UTF-16 text. For example, two characters that came from decoding one two-byte
        /// UTF-8 sequence with the code page become those two bytes again and then one character.
        /// The output array is sized by the UTF-8 character count of the same bytes, so it matches
        /// what GetChars writes.
        /// </summary>
        private string FixEncoding(string utf8String)
        {
            byte[] codePageBytes = Encoding.Default.GetBytes(utf8String);
            byte[] unicodeBytes = Encoding.Convert(Encoding.UTF8, Encoding.Unicode, codePageBytes);
            char[] unicodeChars = new char[Encoding.UTF8.GetCharCount(codePageBytes, 0, codePageBytes.Length)];
            Encoding.Unicode.GetChars(unicodeBytes, 0, unicodeBytes.Length, unicodeChars, 0);
            return new string(unicodeChars);
        }

        private wizardResult AddGlobalTaskUserCode(string taskName)
        {
            using(MxwTask mxwTask = MxwTask.CreateFromMaxTaskName(taskName, TaskStyle.MeasurementStudio.DaqmxAssistantMax))
            {
                // Only whether constructorArg is empty matters to GenerateUserCodeItems; the load
                // statement it builds takes the name from task.GetName().
                return GenerateUserCodeItems(TaskBaseClassName, mxwTask, String.Empty, String.Format(ConstructorArgumentsKey, taskName));
            }
        }

        private wizardResult GenerateUserCodeItems(string taskName, MxwTask task, string headerFileInclude, string constructorArg)
        {
            ParameterCheck.ValidateNotNull(taskName, "taskName");
            ParameterCheck.ValidateNotNull(task, "task");
            ParameterCheck.ValidateNotNull(headerFileInclude, "headerFileInclude");
            ParameterCheck.ValidateNotNull(constructorArg, "constructorArg");

            // Declared outside the try block so the finally block can release a recipe that was
            // obtained, even if a later step throws.
            Recipe exampleCodeRecipe = null;
            try
            {
                exampleCodeRecipe = task.GetRecipe(CodeStyle.MeasurementStudio.MStudioExampleCodeStyle);
                if(exampleCodeRecipe == null)
                {
                    throw new MStudioException(Resources.RecipeNullError, PublicResources.ContactNationalInstruments, ErrorType.Background);
                }

                if (exampleCodeRecipe.Templates.Length == 0)
                {
                    // An empty template list ends the call with a failure result but no exception.
                    // AddAllTasksUserCode goes on to the remaining tasks.
                    return wizardResult.wizardResultFailure;   // Do not produce any output, not an error case
                }

                IMsAspCodeGeneratorManager codeGenerator =
                    GetService(typeof(IMsAspCodeGeneratorManager)) as IMsAspCodeGeneratorManager;
                if (codeGenerator == null)
                {
                    throw new ServiceException(typeof(IMsAspCodeGeneratorManager),
                        PublicResources.RepareOrReInstallMeasurementStudio, ErrorType.Background);
                }

                String userDlgHFileName = _templateName + DlgName + HeaderExtension;
                String userDlgRCFileName = _templateName + DlgName + RCExtension;
                String userDlgResourceHFileName = _templateName + DlgResourceName + HeaderExtension;
                String userDlgCppFileName = _templateName + DlgName + CppExtension;
                String userHFileName = _templateName + HeaderExtension;
                String userCppFileName = _templateName + CppExtension;

                // Its TemplateName entry is read once as the base name; each AddItemsToCache call
                // below overwrites that entry with base plus suffix, so the base must be read
                // first.
                System.Collections.IDictionary exampleCodeCache = task.GetExampleCodeRecipe(CodeStyle.MeasurementStudio.MStudioExampleCodeStyle).GetExampleCodeRecipeInfo();
                String templateName = (string)exampleCodeCache[TemplateNameKey];
                exampleCodeCache.Add(HeaderFileIncludeKey, headerFileInclude);
                exampleCodeCache.Add(TaskNameKey, taskName);
                // A non-empty argument marks a global task, whose generated constructor loads the
                // task by name; a project task gets an empty string.
                if (!String.IsNullOrEmpty(constructorArg))
                {
                    exampleCodeCache.Add(ConstructorArgumentsKey,
                        String.Format(GlobalTaskCreationStatementFormat, task.GetName()));
                }
                else
                {
                    exampleCodeCache.Add(ConstructorArgumentsKey,string.Empty);
                }

                // Order of output: dialog header, dialog resource script, resource header, dialog
                // source, then task header and source, each rendered right after its cache entries
                // are set.
                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + DlgHeaderTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userDlgHFileName, true);

                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + DlgResourceTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userDlgRCFileName, false);

                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + DlgResourceHeaderTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userDlgResourceHFileName, false);

                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + DlgSourceTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userDlgCppFileName, true);

                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + HeaderTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userHFileName, true);

                AddItemsToCache(codeGenerator, exampleCodeRecipe.RecipePtr, exampleCodeCache, templateName + SourceTemplateExtension);
                AddUserCodeItemFromTemplate(codeGenerator, TemplateFileName, userCppFileName, true);
            }
            finally
            {
                if (exampleCodeRecipe != null)
                {
                    // Runs on every exit after a recipe was obtained, including the early return
                    // for an empty template list and any exception.
                    task.CleanupRecipe(exampleCodeRecipe);
                }
            }

            return wizardResult.wizardResultSuccess;
        }


        private void AddItemsToCache(IMsAspCodeGeneratorManager codeGenerator, IntPtr recipePtr,
            System.Collections.IDictionary exampleCodeRecipeCache, string templateName)
        {
            ParameterCheck.ValidateNotNull(codeGenerator, "codeGenerator");
            ParameterCheck.ValidateNotZero(recipePtr, "recipePtr");
            ParameterCheck.ValidateNotNull(exampleCodeRecipeCache, "exampleCodeRecipeCache");
            ParameterCheck.ValidateNotEmpty(templateName, "templateName");

            bool isEvalOrBeta = false;
            // The flag is true only when the installed edition matches this fixed identifier.
            if (_productService.EditionInstalled == "{714F7501-0755-4723-8436-0C7A80B4E235}")
            {
                isEvalOrBeta = true;
            }

            // Overwrites the dictionary entry in place, so the template sees only the section
            // chosen for this call.
            exampleCodeRecipeCache[TemplateNameKey] = templateName;

            // For _templateName "Acquire" the generated class is named "CAcquire", made safe by
            // the language service.
            string correctTaskName = _projectHelper.LanguageService.CreateSafeName(CPrefix + _templateName);

            codeGenerator.AddToCache(InputFilePathCacheKey, String.Empty);
            codeGenerator.AddToCache(NamespaceCacheKey, String.Empty);
            codeGenerator.AddToCache(ClassNameCacheKey, correctTaskName);
            codeGenerator.AddToCache(FileNameCacheKey, _templateName);
            codeGenerator.AddToCache(RuntimeVersionCacheKey, _productService.Version);
            codeGenerator.AddToCache(IsEvalOrBetaCacheKey, isEvalOrBeta);
            // The template receives the recipe as a native pointer, which must stay valid until
            // CleanupRecipe runs in GenerateUserCodeItems.
            codeGenerator.AddToCache(ArgumentsCacheKey, recipePtr);
            codeGenerator.AddToCache(InsertTabsCacheKey, false);
            codeGenerator.AddToCache(TabSizeCacheKey, (Int16)0);
            codeGenerator.AddToCache(IsMaxTaskCacheKey, false);
            codeGenerator.AddToCache(MaxTaskNameCacheKey, String.Empty);
            codeGenerator.AddToCache(ExampleCodeRecipeCacheKey, exampleCodeRecipeCache);
        }

        protected wizardResult AddAllTasksUserCode()
        {
            // Project tasks are found by class derivation and global tasks by querying the task
            // list, so the progress bar length is the sum of both counts.
            List<string> taskNames = _projectHelper.GetCodeItemsDerivedFrom(TaskBaseClassName);
            string[] maxTasks = DAQmxUtil.QueryList.GetTaskQuery().GetNames();

            using (NationalInstruments.MeasurementStudio.Windows.Forms.ProgressForm progressForm = 
                   new NationalInstruments.MeasurementStudio.Windows.Forms.ProgressForm(taskNames.Count + maxTasks.Length))
            {
                progressForm.Show();
                foreach (string projectTaskName in taskNames)
                {
                    try
                    {
                        // Output names come from the task name, e.g. project task "Foo" gives
                        // Foo_project.cpp, and the class name "CFoo_project".
                        _templateName = projectTaskName + "_project";
                        wizardResult result = AddProjectTaskUserCode(projectTaskName);
                        if (result == wizardResult.wizardResultCancel)
                        {
                            // A cancel ends the whole batch, including the global tasks. A task
                            // with no templates adds nothing and the loop moves on, as the global
                            // loop below does; a thrown MStudioException is reported and the loop
                            // moves on too.
                            return result;
                        }
                    }
                    catch(MStudioException e)
                    {
                        ExceptionHandler.HandleException(this, e, PublicResources.ContactNationalInstruments, ErrorType.Unexpected);
                    }
                    // The bar advances once per task whether it succeeded, produced nothing or
                    // threw.
                    progressForm.PerformStep();
                }

                foreach (string maxTask in maxTasks)
                {
                    try
                    {
                        // Global task "Bar" gives files such as Bar_global.h; the result of
                        // AddGlobalTaskUserCode is not checked, so a cancel here does not stop the
                        // loop.
                        _templateName = maxTask + "_global";
                        AddGlobalTaskUserCode(maxTask);
                    }
                    catch (MStudioException e)
                    {
                        ExceptionHandler.HandleException(this, e, PublicResources.ContactNationalInstruments, ErrorType.Unexpected);
                    }
                    progressForm.PerformStep();
                }
            }
            return wizardResult.wizardResultSuccess;
        }
    }
}
