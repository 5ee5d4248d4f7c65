/*
 * Defines the wizard step where the user picks a task, and records that choice in the settings
 * dictionary shared with the wizard. The constructor seeds all three keys, CreateControl builds
 * the control once, and SaveWizardSettings copies the control's state back into the dictionary.
 * Title and description switch on the selection style.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.MeasurementStudio.WizardFramework;
using NationalInstruments.MeasurementStudio.Interfaces80;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
	internal class SelectTaskStep : WizardStep
	{
		public const string SelectedItemSetting = "SELECTED_ITEM";
		public const string TaskTypeSetting = "TASK_TYPE";
		public const string AllTasksSetting = "ADD_ALL_GLOBAL_TASKS";

		// Wizard UI Control
		SelectTaskStepControl _control;
        
		string[] _globalTaskList;
		string[] _projectTaskList;
		SelectTaskStepControl.SelectionStyle _selectionStyle;
		/// <summary>
		/// Project is the type seeded by the constructor.
		/// </summary>
		public enum TaskType { New, Project, Global};

        /// <summary>
        /// The project task list may be null; the global list must not be.
        /// </summary>
        public SelectTaskStep(IServiceProvider serviceProvider, Dictionary<string, object> wizardSettings, string helpKeyword, string[] globalTaskList, string[] projectTaskList, SelectTaskStepControl.SelectionStyle selectionStyle)
			: base(serviceProvider, wizardSettings, helpKeyword)
		{
			ParameterCheck.ValidateNotNull<IServiceProvider>(serviceProvider, "serviceProvider");
			ParameterCheck.ValidateNotNull<string, object>(wizardSettings, "wizardSettings");
			ParameterCheck.ValidateNotEmpty(helpKeyword, "helpKeyword");
			ParameterCheck.ValidateNotNull<string>(globalTaskList, "globalTaskList");
            
			_selectionStyle = selectionStyle;
			_globalTaskList = globalTaskList;
			_projectTaskList = projectTaskList;

			// Defaults are no item, Project type and not all tasks; AddTaskWizard casts these
			// values after the dialog, so every key has to exist.
			WizardSettings[SelectTaskStep.SelectedItemSetting] = null;
			WizardSettings[SelectTaskStep.TaskTypeSetting] = TaskType.Project;
			wizardSettings[SelectTaskStep.AllTasksSetting] = false;
		}

		/// <summary>
		/// The title displayed on the step.
		/// </summary>
		public override string Title
		{
			get
			{
				if (_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks)
					return Resources.NewTaskTitle;
				else
					return Resources.NewUserCodeTitle;
			}
		}

		/// <summary>
		/// The description displayed on the step.
		/// </summary>
		public override string Description
		{
			get
			{
				if (_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks)
					return Resources.NewTaskDescription;
				else
					return Resources.NewUserCodeDescription;
			}
		}
        
		private Dictionary<string, object> WizardSettings
		{
			get { return base.WizardSettings; }
		}

		private string SelectedItemKey
		{
			get { return SelectTaskStep.SelectedItemSetting; }
		}
        
		private string TaskTypeKey
		{
			get { return SelectTaskStep.TaskTypeSetting; }
		}

		/// <summary>
		/// Returns the UI for this step.
		/// </summary>
		public override WizardStepControl CreateControl()
		{
			// Repeated calls return the same control, so its selections persist.
			if (_control == null)
				_control = new SelectTaskStepControl(_globalTaskList, _projectTaskList, _selectionStyle);

			return _control;
		}

		/// <summary>
		/// Works only after CreateControl has run, since _control is null until then.
		/// </summary>
		public override void OnKeyDown(KeyEventArgs e)
		{
			_control.ProcessKeyDown(e);
		}

		public override void SaveWizardSettings()
		{
			// A global pick stores the name and Global; a new-item pick stores only New, leaving
			// the item as seeded.
			if (_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks)
			{
				if (_control.GlobalTaskSelected)
				{
					WizardSettings[SelectTaskStep.SelectedItemSetting] = _control.SelectedTask;
					WizardSettings[SelectTaskStep.TaskTypeSetting] = TaskType.Global;
				}
				else
				{
					if (_control.NewOrProjectTaskSelected)
						WizardSettings[SelectTaskStep.TaskTypeSetting] = TaskType.New;
				}
			}
			else
			{
				// The name is written before the type, and SelectedTask throws when nothing is
				// selected.
				WizardSettings[SelectTaskStep.SelectedItemSetting] = _control.SelectedTask;
				if (_control.GlobalTaskSelected)
				{
					WizardSettings[SelectTaskStep.TaskTypeSetting] = TaskType.Global;
				}
				else
				{
					if (_control.NewOrProjectTaskSelected)
						WizardSettings[SelectTaskStep.TaskTypeSetting] = TaskType.Project;
				}
			}

			// The all-tasks flag is copied whichever branch ran; when no branch matches, the type
			// keeps its earlier value.
			WizardSettings[SelectTaskStep.AllTasksSetting] = _control.AllTasksSelected;
		}
	}
}
