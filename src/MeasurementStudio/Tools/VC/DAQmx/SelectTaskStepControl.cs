/*
 * Provides the selection UI: two radio buttons, one for global tasks and one for a new item or a
 * project task, each with a combo box and a "no items" label. The lists come in through the
 * constructor and are loaded on the Load event, which disables empty choices, relabels the
 * controls for NewTasks style, and turns off the wizard's Next and Finish buttons when neither
 * choice can be used. SyncUIState enables only the combo of the checked button and runs again on
 * every radio change. The owning step reads the selection properties, and Ctrl+Alt+F12 sets an
 * all-tasks flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using NationalInstruments.MeasurementStudio.WizardFramework;
using NationalInstruments.MeasurementStudio.Interfaces80;

namespace NationalInstruments.MeasurementStudio.Tools.VC.DAQmx
{
	internal class SelectTaskStepControl : WizardStepControl
	{
		private string[] _projectTaskList;
		private System.Windows.Forms.ComboBox _projectTaskListComboBox;
		private System.Windows.Forms.Label _noProjectTaskItemsLabel;
		private System.ComponentModel.IContainer components;
		private string[] _globalTaskList;
		private System.Windows.Forms.RadioButton _newOrProjectTaskRadioButton;
		private System.Windows.Forms.Label _noGlobalTaskItemsLabel;
		private System.Windows.Forms.RadioButton _globalTaskRadioButton;
		private System.Windows.Forms.ComboBox _globalTaskListComboBox;
		private bool _allTasksSelected;
		private SelectTaskStepControl.SelectionStyle _selectionStyle;

		/// <summary>
		/// ExistingTasks shows the project combo; NewTasks hides it in favour of a new-item choice
		/// and relabels the global choice as a copy.
		/// </summary>
		public enum SelectionStyle { ExistingTasks , NewTasks };
        
		public SelectTaskStepControl()
		{       
			InitializeComponent();            
		}

		/// <summary>
		/// Only stores the lists; the combos are filled later in OnLoad.
		/// </summary>
		public SelectTaskStepControl(string[] globalTaskList, string[] projectTaskList, SelectTaskStepControl.SelectionStyle style) : this()
		{        
			_globalTaskList = globalTaskList;
			_projectTaskList = projectTaskList;
			_selectionStyle = style;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Public Properties
		/// <summary>
		/// Set only by the Ctrl+Alt+F12 shortcut and cleared by SyncUIState when the new-or-project
		/// button is checked.
		/// </summary>
		public bool AllTasksSelected
		{
			get { return _allTasksSelected; }
			set { _allTasksSelected = value; }
		}

		/// <summary>
		/// Requires both the global button to be checked and an item to be selected in its combo.
		/// </summary>
		public bool GlobalTaskSelected
		{
			get 
			{ 
				if( _globalTaskRadioButton.Checked && _globalTaskListComboBox.SelectedIndex >= 0 )
					return true;
				else
					return false;
			}
		}

		public string SelectedTask
		{
			get 
			{
				// Global is tested first, then the project combo; when neither holds, it throws.
				if (GlobalTaskSelected)
					return _globalTaskListComboBox.Items[_globalTaskListComboBox.SelectedIndex].ToString();
				else if (NewOrProjectTaskSelected)
				    return _projectTaskListComboBox.Items[_projectTaskListComboBox.SelectedIndex].ToString();
				else
					throw new MStudioException(Resources.NoTaskSelected, PublicResources.ContactNationalInstruments);
			}
		}
		
		/// <summary>
		/// In NewTasks style the checked button alone is enough; otherwise a project combo
		/// selection is needed as well.
		/// </summary>
		public bool NewOrProjectTaskSelected
		{
			get 
			{ 
				if(_selectionStyle == SelectionStyle.NewTasks && _newOrProjectTaskRadioButton.Checked )
					return true;

				if(_newOrProjectTaskRadioButton.Checked && _projectTaskListComboBox.SelectedIndex >= 0)
					return true;

				return false;
			}
		}
		#endregion	
    
		#region Event Handlers
		private void projectRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			SyncUIState();
		}

		private void globalRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			SyncUIState();
		}

		#endregion        

		#region UI State
		protected void SyncUIState()
		{
			// A disabled button is skipped, so its combo keeps the state set during loading.
			if( _globalTaskRadioButton.Enabled && _globalTaskRadioButton.Checked )
			{                        
				_globalTaskListComboBox.Enabled = true;
				_projectTaskListComboBox.Enabled = false;
			}
            
			if( _newOrProjectTaskRadioButton.Enabled && _newOrProjectTaskRadioButton.Checked )
			{
				_projectTaskListComboBox.Enabled = true;
				_globalTaskListComboBox.Enabled = false;
				_noGlobalTaskItemsLabel.Visible = false;
				// Choosing the new-or-project button cancels an all-tasks request made with the
				// shortcut.
				AllTasksSelected = false;
			}
		} 
		#endregion        
        
		#region Component Code
		private void InitializeComponent()
		{
			this._projectTaskListComboBox = new System.Windows.Forms.ComboBox();
			this._noProjectTaskItemsLabel = new System.Windows.Forms.Label();
			this._newOrProjectTaskRadioButton = new System.Windows.Forms.RadioButton();
			this._noGlobalTaskItemsLabel = new System.Windows.Forms.Label();
			this._globalTaskRadioButton = new System.Windows.Forms.RadioButton();
			this._globalTaskListComboBox = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// projectTaskListComboBox
			// 
			this._projectTaskListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._projectTaskListComboBox.Location = new System.Drawing.Point(104, 82);
			this._projectTaskListComboBox.Name = "_projectTaskListComboBox";
			this._projectTaskListComboBox.Size = new System.Drawing.Size(280, 21);
			this._projectTaskListComboBox.Sorted = true;
			this._projectTaskListComboBox.TabIndex = 1;
			// 
			// noProjectTaskItemsLabel
			// 
			this._noProjectTaskItemsLabel.Location = new System.Drawing.Point(208, 58);
			this._noProjectTaskItemsLabel.Name = "_noProjectTaskItemsLabel";
			this._noProjectTaskItemsLabel.Size = new System.Drawing.Size(184, 16);
			this._noProjectTaskItemsLabel.TabIndex = 26;
			this._noProjectTaskItemsLabel.Text = "(There are no items in the project.)";
			// 
			// newOrProjectTaskRadioButton
			// 
			this._newOrProjectTaskRadioButton.Checked = true;
			this._newOrProjectTaskRadioButton.Location = new System.Drawing.Point(88, 58);
			this._newOrProjectTaskRadioButton.Name = "_newOrProjectTaskRadioButton";
			this._newOrProjectTaskRadioButton.Size = new System.Drawing.Size(114, 18);
			this._newOrProjectTaskRadioButton.TabIndex = 0;
			this._newOrProjectTaskRadioButton.TabStop = true;
			this._newOrProjectTaskRadioButton.Text = "Project Task:";    
			this._newOrProjectTaskRadioButton.CheckedChanged += new System.EventHandler(this.projectRadioButton_CheckedChanged);
			// 
			// noGlobalTaskItemsLabel
			// 
			this._noGlobalTaskItemsLabel.Location = new System.Drawing.Point(208, 138);
			this._noGlobalTaskItemsLabel.Name = "_noGlobalTaskItemsLabel";
			this._noGlobalTaskItemsLabel.Size = new System.Drawing.Size(160, 16);
			this._noGlobalTaskItemsLabel.TabIndex = 31;
			this._noGlobalTaskItemsLabel.Text = "(There are no items available.)";
			// 
			// globalTaskRadioButton
			// 
			this._globalTaskRadioButton.Location = new System.Drawing.Point(88, 138);
			this._globalTaskRadioButton.Name = "_globalTaskRadioButton";
			this._globalTaskRadioButton.Size = new System.Drawing.Size(114, 18);
			this._globalTaskRadioButton.TabIndex = 2;
			this._globalTaskRadioButton.Text = "Global Task:";
			this._globalTaskRadioButton.CheckedChanged += new System.EventHandler(this.globalRadioButton_CheckedChanged);
			// 
			// globalTaskListComboBox
			// 
			this._globalTaskListComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._globalTaskListComboBox.Location = new System.Drawing.Point(107, 162);
			this._globalTaskListComboBox.Name = "_globalTaskListComboBox";
			this._globalTaskListComboBox.Size = new System.Drawing.Size(280, 21);
			this._globalTaskListComboBox.Sorted = true;
			this._globalTaskListComboBox.TabIndex = 3;
			// 
			// SelectTaskStepControl
			// 
			this.Controls.Add(this._noGlobalTaskItemsLabel);
			this.Controls.Add(this._globalTaskRadioButton);
			this.Controls.Add(this._globalTaskListComboBox);
			this.Controls.Add(this._newOrProjectTaskRadioButton);
			this.Controls.Add(this._projectTaskListComboBox);
			this.Controls.Add(this._noProjectTaskItemsLabel);
			this.Name = "SelectTaskStepControl";
			this.Size = new System.Drawing.Size(473, 256);
			this.Load += new System.EventHandler(this.OnLoad);
			this.ResumeLayout(false);

		}
		#endregion

		#region Load Data
		protected void OnLoad(object sender, EventArgs e)
		{
			// In NewTasks style the project setup checks the new-item button, which is the default
			// choice.
			InitalizeProjectTaskListComboBox();
			InitalizeGlobalTaskListComboBox();

			if(_selectionStyle == SelectTaskStepControl.SelectionStyle.ExistingTasks)
			{
				// With no project tasks, the global button is preselected whenever global tasks
				// exist.
				if(_projectTaskList == null || _projectTaskList.Length == 0)
				{
					if(_globalTaskList.Length > 0)
						_globalTaskRadioButton.Checked = true;
				}				
			}

			// For example, ExistingTasks style with both lists empty leaves nothing to choose, so
			// the wizard can't advance.
			if( _globalTaskRadioButton.Enabled == false && _newOrProjectTaskRadioButton.Enabled == false)
			{
				WizardDialog.WizardFinishButton.Enabled = false;
				WizardDialog.WizardNextButton.Enabled = false;
			}
			SyncUIState();            
		}

		private void InitalizeGlobalTaskListComboBox()
		{
			if(_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks)
				_globalTaskRadioButton.Text = Resources.CopyGlobalTask;

			// A null or empty list disables the global choice and shows its label instead.
			if( _globalTaskList == null || _globalTaskList.Length == 0 )
			{
				_noGlobalTaskItemsLabel.Visible = true;
				_globalTaskRadioButton.Enabled = false;
				_globalTaskListComboBox.Enabled = false;
			}
			else
			{
				_noGlobalTaskItemsLabel.Visible = false;
				_globalTaskListComboBox.Items.AddRange(_globalTaskList);
				// Index 0 is the first name in sorted order, because Sorted is set in
				// InitializeComponent.
				_globalTaskListComboBox.SelectedIndex = 0;
			}
		}

		private void InitalizeProjectTaskListComboBox()
		{
			if(_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks)
			{
				_noProjectTaskItemsLabel.Visible = false;
				_newOrProjectTaskRadioButton.TabStop = false;
				_newOrProjectTaskRadioButton.Checked = true;
				_projectTaskListComboBox.Visible = false;
				_newOrProjectTaskRadioButton.Text = Resources.NewItem;
			}
			else
			{
				_projectTaskListComboBox.Visible = true;

				// The disabled button may stay checked from InitializeComponent, but SyncUIState
				// ignores it because it tests Enabled.
				if( _projectTaskList == null || _projectTaskList.Length == 0 )
				{
					// None project task
					_noProjectTaskItemsLabel.Visible = true;
					_newOrProjectTaskRadioButton.Enabled = false;
                    _projectTaskListComboBox.Enabled = false;
				}
				else
				{
					_noProjectTaskItemsLabel.Visible = false;
					_projectTaskListComboBox.Enabled = true;
					_projectTaskListComboBox.Items.AddRange(_projectTaskList);
					_projectTaskListComboBox.SelectedIndex = 0;
				}
			}
		}		
		#endregion

		/// <summary>
		/// Public entry point so the step can forward the key events it receives.
		/// </summary>
		public void ProcessKeyDown(KeyEventArgs e)
		{
			OnKeyDown(e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			// In NewTasks style with global tasks, the shortcut also checks the global button and
			// turns its label into a red notice. Otherwise it only shows the notice beside each
			// list that has items.
			if (e.Control && e.Alt && e.KeyCode == Keys.F12)
			{
				AllTasksSelected = true;
				if (_selectionStyle == SelectTaskStepControl.SelectionStyle.NewTasks
					&& _globalTaskList.Length > 0)
				{
					_globalTaskRadioButton.Checked = true;
					_noGlobalTaskItemsLabel.ForeColor = Color.Red;
					_noGlobalTaskItemsLabel.Text = Resources.AllTasksSelected;
					_noGlobalTaskItemsLabel.Visible = true;
				}
				else
				{
					if (_globalTaskList != null && _globalTaskList.Length > 0)
					{
						_noGlobalTaskItemsLabel.ForeColor = Color.Red;
						_noGlobalTaskItemsLabel.Text = Resources.AllTasksSelected;
						_noGlobalTaskItemsLabel.Visible = true;
					}
					if (_projectTaskList != null && _projectTaskList.Length > 0)
					{
						_noProjectTaskItemsLabel.ForeColor = Color.Red;
						_noProjectTaskItemsLabel.Text = Resources.AllTasksSelected;
						_noProjectTaskItemsLabel.Visible = true;
					}
				}
			}
		}
	}
}
