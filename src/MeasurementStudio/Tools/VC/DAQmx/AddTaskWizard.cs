/*
 * Runs as an add-item wizard that puts a task file with the .mxb extension into the current
 * project. Execute checks its context, normalizes the item name and fetches the project helper,
 * product and global-dictionary services. It then runs the conflict check, the dialog, item
 * creation and required-component setup in that order, and stops at the first result that isn't
 * success. ShowDialog copies the choices that SelectTaskStep stored in a shared settings
 * dictionary into fields, and AddItem uses them to create a new task, copy one global task, or
 * copy every global task. Each add path writes the task blob to a temporary file, adds it from
 * there as a template, opens it and saves it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using EnvDTE;
using NationalInstruments.MeasurementStudio.AssistantFramework;
using NationalInstruments.MeasurementStudio.WizardFramework;
using NationalInstruments.MeasurementStudio.Interfaces80;
using NationalInstruments.MeasurementStudio.Interfaces86;
using NationalInstruments.MeasurementStudio.Windows.Forms;
using NationalInstruments.DAQmxUtil;
using System.IO;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
	[ComVisible(true)]
	[ProgId("NationalInstruments.MeasurementStudio.Tools.VC.DAQmx.AddTaskWizard.2008")]
	[GuidAttribute("68D1EC5E-3A3F-432c-AA8D-C02B2402A65D")]
	public class AddTaskWizard : DTWizard, IDTWizard
	{
		/// <summary>
		/// Dictionary key added around a document save when it is absent and removed right after;
		/// see the finally blocks in the add methods.
		/// </summary>
		private const string FORCE_SAVE = "FORCE_SAVE";
		private const string CppHelpKeyword = "FCreateDAQTaskCPP";
		private const string DAQMX_TASK_TEMPLATE = "DAQmxTask.mxb";
		private const string CPrefix = "C";
		/// <summary>
		/// Its presence in the global dictionary is what makes Execute pass forceSave when adding
		/// required components.
		/// </summary>
		private const string AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT = "VC_DAQMX_PROJECT_WIZARD_AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT";
        
		// Wizard state
        string _taskName;
		/// <summary>
		/// Set by ShowDialog from the settings dictionary after a successful dialog.
		/// </summary>
		SelectTaskStep.TaskType _taskType;
		/// <summary>
		/// True sends AddItem to AddAllGlobalTasks whenever the chosen type isn't New.
		/// </summary>
		bool _addAllTasks = false;
		/// <summary>
		/// One entry per custom parameter; an entry that isn't a string becomes null through the as
		/// cast.
		/// </summary>
		string[] _requiredComponents;
		string _itemName;

		// Wizard utilities
		EnvDTE.ProjectItems _projectItems;
		/// <summary>
		/// Initialized on the containing project in Execute, before the conflict check and
		/// ShowDialog use it.
		/// </summary>
		IMsProjectHelper _projectHelper;
		private IMsProduct _productService;
		private IMsGlobalDictionary _globalDictionary;
		
		public AddTaskWizard()
		{
		}

		/// <summary>
		/// The setter rejects empty names, so every assignment, including the per-task ones in
		/// AddAllGlobalTasks, must give a non-empty string.
		/// </summary>
		private string ItemName
		{
			get { return _itemName; }

			set
			{
				ParameterCheck.ValidateNotEmpty(value, "value");

				_itemName = value;
			}
		}

		/// <summary>
		/// Requires at least six context parameters for AddItemWizardInfo and a non-null custom
		/// parameter array.
		/// </summary>
		protected override wizardResult Execute(object[] contextParameters, object[] customParameters)
		{
			ParameterCheck.ValidateLengthAtLeast<object>(contextParameters, 6, "contextParameters");
			ParameterCheck.ValidateNotNull<object>(customParameters, "customParameters");

			AddItemWizardInfo wizardContext = new AddItemWizardInfo(contextParameters);

			_projectItems = wizardContext.ProjectItems;
			// Only the file name part is kept, so any directory in the requested name is dropped.
			ItemName = System.IO.Path.GetFileName(wizardContext.ItemName);

			// The comparison is case-sensitive: "Sensor" and "Sensor.MXB" both become
			// "Sensor.mxb", while "Sensor.mxb" is left as it is.
			if( System.IO.Path.GetExtension(ItemName) != ".mxb" )
				ItemName = System.IO.Path.ChangeExtension(ItemName, ".mxb");

			_projectHelper = GetService<IMsProjectHelper>();
			_productService = GetService<IMsProduct>();
			_globalDictionary = GetService<IMsGlobalDictionary>();

			_projectHelper.Initialize(_projectItems.ContainingProject);

			InitializeCustomParameterInfo(customParameters);

			// Check for conflicting files
			wizardResult result = WizardHelper.CheckFilesExist(_projectHelper, new string[] { ItemName});
			// A conflict returns here, before any dialog is shown.
			if( result != wizardResult.wizardResultSuccess )
				return result;
			
			result = ShowDialog();
			if( result != wizardResult.wizardResultSuccess )
				return result;

			result = AddItem();
			if( result != wizardResult.wizardResultSuccess )
				return result;

			// Force a save if needed
			bool forceSave = _globalDictionary.Contains(AUTO_SET_MULTIBYTE_CHARACTER_SUPPORT);

			// Add the required VC components
			WizardHelper.AddRequiredVCComponents(this, (IMsVCProjectHelper2008)_projectHelper.SpecificProjectHelper, _requiredComponents, forceSave);
            
			return wizardResult.wizardResultSuccess;
        }

		/// <summary>
		/// An MxwException goes to its own handler with the product name; any other exception is
		/// reported as a message together with the suggestion.
		/// </summary>
		protected void HandleException(Exception exception, string suggestion)
		{
			ParameterCheck.ValidateNotNull<Exception>(exception, "exception");
			ParameterCheck.ValidateNotEmpty(suggestion, "suggestion");

			MxwException daqmxException = exception as MxwException;
            
			if (daqmxException != null)
			    MxwExceptionHandler.HandleException(daqmxException, _productService.ProductName);
			else
			    ExceptionHandler.HandleException(this, exception, suggestion, ErrorType.Message);
        }

		private void InitializeCustomParameterInfo(object[] customParameters)
		{
			// At least one custom parameter is required.
			ParameterCheck.ValidateLengthAtLeast<object>(customParameters, 1, "customParameters");

			if(customParameters.Length < 1)
				throw new MStudioException(Resources.AddItemWizard_WizardError, Resources.AddItemWizard_VSZFileError);

			_requiredComponents = new string[customParameters.Length];

			for(int i=0; i < _requiredComponents.Length; i++)
			{
				_requiredComponents[i] = customParameters[i] as string;
			}
		}

		/// <summary>
		/// Builds two steps, task selection over the global task names and then a summary, which
		/// share one settings dictionary.
		/// </summary>
		protected wizardResult ShowDialog()
		{
			wizardResult result = wizardResult.wizardResultSuccess;
			
			Dictionary<string, object> wizardSettings = new Dictionary<string, object>();
			List<WizardStep> steps = new List<WizardStep>();

            // The project list is null because NewTasks style replaces the project combo with a
            // new-item choice.
            steps.Add(new SelectTaskStep(this, wizardSettings, CppHelpKeyword, QueryList.GetTaskQuery().GetNames(), null, SelectTaskStepControl.SelectionStyle.NewTasks));

			// Example: "Sensor.mxb" gives "Sensor", then "CSensor", which the language service
			// turns into a valid identifier for the summary.
			string summaryName = Path.GetFileNameWithoutExtension(ItemName);        
            summaryName = _projectHelper.LanguageService.CreateSafeName(CPrefix + summaryName);
            
			string summary = string.Format(Resources.TaskCodeGeneration_Summary, summaryName);
            
			steps.Add(new SummaryStep(this, wizardSettings, summary, CppHelpKeyword));
            
			using (WizardDialog wizardDialog = new WizardDialog(this, Resources.NewTaskTitle, steps))
			{
				result = wizardDialog.ShowDialog();
                
				// The settings are read only on success, so a cancelled dialog leaves the fields
				// as they were.
				if (result == wizardResult.wizardResultSuccess)
				{
                    // SelectTaskStep writes these keys; a missing key throws when the dialog succeeds.
                    _taskType  = (SelectTaskStep.TaskType)wizardSettings[SelectTaskStep.TaskTypeSetting];
					// Stays null for a new item, because only a global choice writes the item name
					// in NewTasks style.
					_taskName  = (string) wizardSettings[SelectTaskStep.SelectedItemSetting];
					_addAllTasks = ((bool)wizardSettings[SelectTaskStep.AllTasksSetting]);
				}
			}
            
			return result;
		}

		/// <summary>
		/// Project type also takes the global branch, since only New is tested.
		/// </summary>
		private wizardResult AddItem()
		{
			if(_taskType.Equals(SelectTaskStep.TaskType.New))
				return AddNewTask();
			else
			{
				if(_addAllTasks)
					return AddAllGlobalTasks();
				else
					return AddGlobalTask();
			}
		}

		/// <summary>
		/// Creates a task interactively, with the IDE main window as owner; a null task is treated
		/// as cancel.
		/// </summary>
		private wizardResult AddNewTask()
		{
			IMsShell shell = GetService(typeof(IMsShell)) as IMsShell;
			if (shell == null)
				throw new ServiceException(typeof(IMsShell), PublicResources.RepareOrReInstallMeasurementStudio);

			// Any existing file at this temporary path is deleted before the new one is written.
			string file = WizardHelper.TempFolder + ItemName;

			using( MxwTask task = MxwTask.CreateNewTask(TaskStyle.MeasurementStudio.DaqmxAssistantBlob, shell.VisualStudioWindow.Handle) )
			{
				if( task == null) 
					return wizardResult.wizardResultCancel;

				MxbFile taskFile = MxbFile.CreateNewProjectTaskFile(TaskStyle.MeasurementStudio.DaqmxAssistantBlob);
				taskFile.SetBlob(task.GetBlob());

				if( File.Exists(file) )
					File.Delete(file);

				taskFile.WriteFile(file);
			}

			EnvDTE.ProjectItem taskProjectItem;

			// The temporary file serves as the template and is copied into the project under
			// ItemName.
			taskProjectItem = _projectItems.AddFromTemplate(file, ItemName);

			if(taskProjectItem == null)
				return wizardResult.wizardResultFailure;

			if( taskProjectItem != null )
			{
				// Opens the new item in its primary view and brings it to the front.
				EnvDTE.Window window = taskProjectItem.Open(EnvDTE.Constants.vsViewKindPrimary);
				window.Activate();
			}

			// Set only when this call added FORCE_SAVE, so the finally block removes only a flag
			// it added itself and leaves one set elsewhere.
			bool hidePrompts = false;

			try
			{
				// Force the save
				if( _globalDictionary.Contains(FORCE_SAVE) == false )
				{
					_globalDictionary.Add(FORCE_SAVE, true);
					hidePrompts = true;
				}                
                taskProjectItem.Document.Save(ItemName); 
			}
			finally
			{            
				if( hidePrompts == true )
					_globalDictionary.Remove(FORCE_SAVE);
			}

			// Store the item, this will be accessed by the caller to perform file set operations
			NewItems.Add(taskProjectItem);

			return wizardResult.wizardResultSuccess;
		}

		/// <summary>
		/// Same write, add, open and save sequence as AddNewTask, but the task is copied from the
		/// global task named _taskName.
		/// </summary>
		private wizardResult AddGlobalTask()
		{        
			string file = WizardHelper.TempFolder + ItemName;
            
			Guid taskId = QueryList.GetTaskId(_taskName);
			// Guid.Empty means no task has that name, which is raised as an MStudioException.
			if (taskId == Guid.Empty)
			    throw new MStudioException(Resources.TaskNotFound,  Resources.SelectADifferentTaskName);

            using (MxwTask task = MxwTask.CreateCopyFromMaxTask(taskId, TaskStyle.MeasurementStudio.DaqmxAssistantBlob))
			{        
				if (task == null) 
					return wizardResult.wizardResultCancel;
                
				MxbFile taskFile = MxbFile.CreateNewProjectTaskFile(TaskStyle.MeasurementStudio.DaqmxAssistantBlob);
				taskFile.SetBlob(task.GetBlob());

				if (File.Exists(file))
					File.Delete(file);

				taskFile.WriteFile(file);
			}

			EnvDTE.ProjectItem taskProjectItem;

			taskProjectItem = _projectItems.AddFromTemplate(file, ItemName);
            
			if (taskProjectItem == null)
				return wizardResult.wizardResultFailure;

			if( taskProjectItem != null )
			{
				EnvDTE.Window window = taskProjectItem.Open(EnvDTE.Constants.vsViewKindPrimary);
				window.Activate();
			}

			bool hidePrompts = false;

			try
			{
				// Force the save
				if( _globalDictionary.Contains(AddTaskWizard.FORCE_SAVE) == false )
				{
					_globalDictionary.Add(AddTaskWizard.FORCE_SAVE, true);                    
					hidePrompts = true;
				}

                taskProjectItem.Document.Save(ItemName);
			}
			finally
			{            
				if( hidePrompts == true )
					_globalDictionary.Remove(AddTaskWizard.FORCE_SAVE);
			}

			// Store the item, this will be accessed by the caller to perform file set operations
			NewItems.Add(taskProjectItem);

			return wizardResult.wizardResultSuccess;
		}

        /// <summary>
        /// Adds one project item for each global task name, with a progress window.
        /// </summary>
        private wizardResult AddAllGlobalTasks()
        {
        	string[] tasks = QueryList.GetTaskQuery().GetNames();

			// Every task's item name is checked before any task is added, so a conflict adds none.
			wizardResult result = WizardHelper.CheckFilesExist(_projectHelper, Array.ConvertAll(tasks, task => Path.ChangeExtension(task, "mxb")));
			if (result != wizardResult.wizardResultSuccess)
				return result;
			
			// The progress form is sized to the task count and advances after each success; a
			// failure returns at once and leaves the items already added.
			using (ProgressForm progressform = new ProgressForm(tasks.Length))
			{
				progressform.Show();
				foreach (String taskname in tasks)
				{
					// AddGlobalTask reads _taskName and ItemName, so both are overwritten before
					// each call.
					_taskName = taskname;
					// Each task gets its own file name, so "Temp" becomes "Temp.mxb".
					ItemName = Path.ChangeExtension(_taskName, "mxb");
					
					result = AddGlobalTask();
					if (result != wizardResult.wizardResultSuccess)
						return result;

					progressform.PerformStep();
				}
			}
			return wizardResult.wizardResultSuccess;
        }
		
	}
}
