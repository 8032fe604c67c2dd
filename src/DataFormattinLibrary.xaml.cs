/*
 * Runs a library editor for formatting rules. The rule list (lsRules) is bound to an observable
 * collection loaded from the application manager, and an edit card shows the selected rule. Menu
 * and button commands create, copy, delete, import, export, save and reload rules. Selecting a
 * rule records it in _RuleLeaving, together with its index and a cloned undo copy. Leaving an
 * unsaved rule goes through SaveChanges, which can save, revert from the clone, or cancel and
 * restore the old selection. Most writes push the whole collection to the manager, and
 * RefreshADFLibrary rebuilds the collection from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using NGSolutionGlobals;
using static NGSolutionGlobals.GlobalEnumerations;
using NGApplicationManager;
using NGDialogs;
using NGConfigTabContent.Properties;

namespace NGConfigTabContent
{
	public partial class DataFormattinLibrary : UserControl
	{
		/// <summary>
		/// The rule now shown on the edit card. It is null after a delete or a refresh until a rule
		/// is selected again.
		/// </summary>
		private ADFRule _RuleLeaving = null;
		/// <summary>
		/// Clone of _RuleLeaving taken at selection time. It restores the rule's name when the name
		/// is blanked, or the whole rule when the user declines to save.
		/// </summary>
		private ADFRule _RuleUndoBackup = null;
		/// <summary>
		/// Set when a rule is created, so that the selection change that follows skips the save
		/// prompt once and clears the flag.
		/// </summary>
		private bool _IsNewRule = false;
		private ObservableCollection<ADFRule> _RuleLibraryData = new ObservableCollection<ADFRule>();
		/// <summary>
		/// Position of _RuleLeaving in _RuleLibraryData, or -1 when there is none. SaveChanges
		/// writes the reverted clone back at this index, and IsRuleNameDuplicatedOrEmpty skips this
		/// index when comparing names.
		/// </summary>
		private int _IndexLeaving = -1;
		private int NewRuleCount = 1;
		/// <summary>
		/// Upper bound on the numbered suffixes that GetNewRuleName tries.
		/// </summary>
		const int MAX_RULE_COUNT = 1024;
		/// <summary>
		/// Tracks whether RuleModified is subscribed, so the focus handlers add or remove the
		/// handler at most once.
		/// </summary>
		private bool _IsModifyHandlerActive = false;
		public DataFormattinLibrary()
		{
			// InitializeComponent must run first, because the calls after it touch named elements
			// such as ucConfigTabMenu.
			InitializeComponent();
			ucConfigTabMenu.CurrentView = ConfigTabMenu.ViewState.ADF_FORMATTING_LIBRARY;
			this.CreateBinder();
			this.GenerateEventHandlers();
		}
		/// <summary>
		/// The DataContext is cleared while rules are copied in and set afterwards. The
		/// CollectionChanged handler is attached only after this first fill, so loading does not
		/// change the menu items.
		/// </summary>
		private void CreateBinder()
		{
			Dictionary<int, ADFRule> lADFRuleData;
			ApplicationManager.GetManager().GetADFLibrary(out lADFRuleData);
			LayoutRoot.DataContext = null;
			foreach (ADFRule rule in lADFRuleData.Values)
				_RuleLibraryData.Add(rule);
			LayoutRoot.DataContext = _RuleLibraryData;
			_RuleLibraryData.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_RuleLibraryData_CollectionChanged);
		}

		void _RuleLibraryData_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Export and refresh stay enabled only while the library holds at least one rule. This
			// runs on every add, remove, replace and clear of the collection.
			if (_RuleLibraryData.Count == 0)
			{
				ucConfigTabMenu.mniExportLibrary.IsEnabled = false;
				ucConfigTabMenu.mniRefreshLibrary.IsEnabled = false;
			}
			else
			{
				ucConfigTabMenu.mniExportLibrary.IsEnabled = true;
				ucConfigTabMenu.mniRefreshLibrary.IsEnabled = true;
			}
		}

		private void GenerateEventHandlers()
		{
			ucConfigTabMenu.CreateNewRule += new ConfigTabMenu.CreateNewRuleDelegate(this.ucConfigTabMenu_CreateNewRule);
			ucConfigTabMenu.ImportRules += new ConfigTabMenu.ImportRulesDelegate(this.ucConfigTabMenu_ImportRules);
			ucConfigTabMenu.ExportLibrary += new ConfigTabMenu.ExportLibraryDelegate(this.ucConfigTabMenu_ExportLibrary);
			ucConfigTabMenu.RefreshLibrary += new ConfigTabMenu.RefreshLibraryDelegate(this.ucConfigTabMenu_RefreshLibrary);
			this.Loaded += new RoutedEventHandler(DataFormattinLibrary_Loaded);
		}
		/// <summary>
		/// Tries prefix_1 up to prefix_1024 and returns the first name no rule uses, comparing
		/// upper-cased, trimmed names. With prefix Rule and rules named rule_1 and RULE_2, it
		/// returns Rule_3. When all 1024 are taken, it returns prefix_1025 without checking it.
		/// </summary>
		private string GetNewRuleName(string nameprefix)
		{
			string NewName = String.Empty;
			for (int count = 0; count < MAX_RULE_COUNT; count++)
			{
				NewName = nameprefix + "_" + (count + 1).ToString();
				if (this._RuleLibraryData.Any(rule => rule.Name.ToUpper().Trim().Equals(NewName.ToUpper().Trim())) == false)
					return NewName;
			}
			return nameprefix + "_" + (MAX_RULE_COUNT + 1);
		}
		/// <summary>
		/// The card raises this on edits while it has focus. It marks the current rule unsaved and
		/// enables Save. If the name now matches another rule, IsRuleNameDuplicatedOrEmpty shows
		/// its dialog, the card is flagged invalid and Save is disabled.
		/// </summary>
		void ucConfigModifyDataCard_RuleModified()
		{
			if (this._RuleLeaving != null)
			{
				btnSave.IsEnabled = true;
				_RuleLeaving.IsSavedToLibrary = false;
				if ((this._IsNewRule == false)
					 && IsRuleNameDuplicatedOrEmpty(ucConfigModifyDataCard.txtRuleName.Text))
				{
					ucConfigModifyDataCard.IndicateInvalidRule(false);
					btnSave.IsEnabled = false;
				}
				else
					ucConfigModifyDataCard.IndicateInvalidRule(true);
			}
			// Redraws the list so a changed name shows at once.
			lsRules.Items.Refresh();
		}

		void DataFormattinLibrary_Loaded(object sender, RoutedEventArgs e)
		{
			// Puts the card in library mode once the control is loaded.
			ucConfigModifyDataCard.IsInLibrary = true;
			ucConfigModifyDataCard.HideHeader();
		}
		private void ucConfigTabMenu_CreateNewRule()
		{
			// Any unsaved edit on the current rule must be resolved first. A cancel or a rejected
			// name leaves the library untouched.
			if (SaveChanges())
			{
				ADFRule lNewRule;
				lNewRule = ApplicationManager.GetManager().GetNewRule();
				if (lNewRule != null)
				{
					lNewRule.Name = GetNewRuleName(tbkNewRuleName.Text);
					lNewRule.IsSavedToLibrary = false;
					_RuleLibraryData.Add(lNewRule);
					// The flag is set before the selection moves, so the SelectionChanged this
					// triggers loads the new rule without prompting about the previous one.
					_IsNewRule = true;
					lsRules.SelectedIndex = lsRules.Items.Count - 1;
					// The new rule is written to the library at once, so it counts as saved when
					// the write succeeds.
					bool lSaved = SaveLibrary();
					(lsRules.Items[lsRules.SelectedIndex] as ADFRule).IsSavedToLibrary = lSaved;
					// Save stays enabled only when the write failed, so the user can retry.
					btnSave.IsEnabled = !lSaved;
					NewRuleCount++;
				}
			}
		}
		private void ucConfigTabMenu_ImportRules()
		{
			if (SaveChanges())
			{
				string[] lFilePaths = null;

				Dictionary<int, ADFRule> lReturnRuleList = new Dictionary<int, ADFRule>();
				// Shows a file picker using the configured location and filter. A null result
				// means the user cancelled.
				lFilePaths = NGCommonDialogs.ImportRule(ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-import" + "/location"),
																								 ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-import" + "/filter"),
																								 true);
				if (lFilePaths == null)
					return;
				if (lFilePaths.Length > 0)
				{
					// Writes the current collection before any file is imported. The refresh at
					// the end then replaces the collection with whatever the manager holds.
					SaveLibrary();
					for (int i = 0; i < lFilePaths.Length; i++)
					{
						string[] lFilePathSplit;
						string lFileName = string.Empty;
						// Only the last backslash-separated segment is kept for the dialog text.
						// For C:\rules\a.xml this is a.xml.
						lFilePathSplit = lFilePaths[i].Split(new char[] { '\\' });
						if (lFilePathSplit.Length > 0)
							lFileName = lFilePathSplit[lFilePathSplit.Length - 1];
						// Each file gets its own dialog, for success or failure, and a failure
						// does not stop the remaining files.
						if (ApplicationManager.GetManager().ImportADFRule(lFilePaths[i], false, out lReturnRuleList) == IOReturnCodes.ADF_Rule_import_OK)
						{
							MessageDialog lMessage = new MessageDialog();
							lMessage.SetMessageDialogType(MessageDialogType.ImportADFRuleCompleate, lFileName);
							lMessage.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
							lMessage.ShowDialog();
						}
						else
						{
							MessageDialog lMessage = new MessageDialog();
							lMessage.SetMessageDialogType(MessageDialogType.MetadataImportInvalid, lFileName);
							lMessage.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
							lMessage.ShowDialog();
						}
					}
				}
				// This also runs when the picker returns an empty list, but not after a cancel,
				// which returned above.
				RefreshADFLibrary();
			}
		}

		private void ucConfigTabMenu_ExportLibrary()
		{
			if (SaveChanges())
			{
				string lFilePath = string.Empty;
				string lFileName = string.Empty;

				IOReturnCodes lResult = IOReturnCodes.OK;
				// The suggested file name is an asterisk plus the configured extension.
				lFilePath = NGCommonDialogs.ExportRule(ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-library" + "/" + "location"),
				                                       "*" + ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-library" + "/" + "extension"),
				                                       ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-library" + "/" + "extension"),
				                                       ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-library" + "/" + "filter"),
				                                       true);
				if (lFilePath != null)
				{
					lResult = ApplicationManager.GetManager().ExportADFLibrary(this._RuleLibraryData, lFilePath);
					string[] lFilePathSplit;
					lFilePathSplit = lFilePath.Split(new char[] { '\\' });
					if (lFilePathSplit.Length > 0)
						lFileName = lFilePathSplit[lFilePathSplit.Length - 1];
					// Success and an empty library each have their own dialog. Other results go to
					// ShowFileIOError, which shows nothing for codes it does not map.
					if (lResult == IOReturnCodes.ADF_Library_Export_OK)
					{
						MessageDialog lMessage = new MessageDialog();
						lMessage.SetMessageDialogType(MessageDialogType.ExportADFLibraryCompleate, lFileName);
						lMessage.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
						lMessage.ShowDialog();
					}
					else if (lResult == IOReturnCodes.ADF_Library_Empty)
					{
						MessageDialog lMessage = new MessageDialog();
						lMessage.SetMessageDialogType(MessageDialogType.ADFLibraryEmpty, lFileName);
						lMessage.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
						lMessage.ShowDialog();
					}
					else
						ShowFileIOError(lResult, IOCategory.ADFLibrary);
				}
			}
		}
		private void ucConfigTabMenu_RefreshLibrary()
		{
			this.RefreshADFLibrary();
		}
		/// <summary>
		/// Returns true when the caller may move on. A blank name on a selected rule is rejected
		/// first: the error is shown, the name is restored from _RuleUndoBackup on both card and
		/// rule, and false is returned. Otherwise an unsaved current rule prompts Yes, No or
		/// Cancel. A saved or absent rule returns true at once.
		/// </summary>
		private bool SaveChanges()
		{
			if (((ucConfigModifyDataCard.txtRuleName.Text.Trim() == "") && (this._IndexLeaving >= 0)))
			{
				ShowRuleNameInvalidError();
				if ((this._RuleUndoBackup != null) && (this._RuleLeaving != null))
				{
					ucConfigModifyDataCard.txtRuleName.Text = this._RuleUndoBackup.Name;
					this._RuleLeaving.Name = _RuleUndoBackup.Name.Clone() as string;
					lsRules.Items.Refresh();
				}
				return false;
			}
			if ((this._RuleLeaving != null) && (this._RuleLeaving.IsSavedToLibrary == false))
			{
				MessageDialog dlg = new MessageDialog();
				dlg.SetMessageDialogType(MessageDialogType.SaveRuleChanges, this._RuleLeaving.Name);
				dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
				dlg.ShowDialog();
				switch (dlg.ActionType)
				{
				case MessageActionType.Yes:
					// Yes saves only when no other rule has this name. A duplicate has already
					// shown its dialog and blocks moving on.
					if (IsRuleNameDuplicatedOrEmpty(this._RuleLeaving.Name) == false)
					{
						SaveRule();
						return true;
					}
					else
						return false;
				case MessageActionType.No:
					// No replaces the edited rule with a fresh clone of the backup, so later edits
					// do not touch the backup. The card is then reloaded from that clone.
					this._RuleLibraryData[this._IndexLeaving] = this._RuleUndoBackup.Clone();
					this._RuleLeaving = _RuleLibraryData[this._IndexLeaving];
					ucConfigModifyDataCard.LoadADFRule(_RuleLeaving, _IndexLeaving);
					this._RuleLeaving.IsSavedToLibrary = true;
					btnSave.IsEnabled = false;
					return true;
				case MessageActionType.Cancel:
					btnSave.IsEnabled = true;
					return false;
				// Any other dialog result lets the caller continue without saving.
				default:
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Compares case-insensitively against every rule except the one at _IndexLeaving, and
		/// shows the duplicate dialog on the first match. With _IndexLeaving at 2, a name that
		/// matches only the rule at index 2 returns false.
		/// </summary>
		private bool IsRuleNameDuplicatedOrEmpty(string name)
		{
			int index = 0;
			foreach (ADFRule rule in this._RuleLibraryData)
			{
				if (((name.ToUpper()).Equals(rule.Name.ToUpper())
							&& (this._IndexLeaving != index)))
				{
					ShowRuleNameDuplicateError(name);
					return true;
				}
				++index;
			}
			return false;
		}
		private void ShowRuleNameDuplicateError(string name)
		{
			MessageDialog dlg = new MessageDialog();
			dlg.SetMessageDialogType(MessageDialogType.AdfLibraryRuleNameInvalidDuplicate, name);
			dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
			dlg.ShowDialog();
		}
		private void ShowRuleNameInvalidError()
		{
			MessageDialog dlg = new MessageDialog();
			dlg.SetMessageDialogType(MessageDialogType.AdfLibraryRuleNameInvalid, null);
			dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
			dlg.ShowDialog();
		}
		/// <summary>
		/// Only the listed save failures show a dialog. Other results pass silently. Returns
		/// whether the library was written.
		/// </summary>
		private bool SaveLibrary()
		{
			IOReturnCodes lReturn = ApplicationManager.GetManager().SaveADFLibrary(this._RuleLibraryData);
			if ((lReturn == IOReturnCodes.ADF_Library_Save_Io_Error) ||
							(lReturn == IOReturnCodes.ADF_Library_Save_Dir_Access_Error) ||
							(lReturn == IOReturnCodes.ADF_Library_Save_File_Access_Error) ||
							(lReturn == IOReturnCodes.ADF_Library_Save_File_DOES_NOT_EXIST) ||
							(lReturn == IOReturnCodes.ADF_Library_Save_Dir_DOES_NOT_EXIST))
			{
				ShowFileIOError(lReturn, IOCategory.ADFLibrary);
			}
			return lReturn == IOReturnCodes.ADF_Library_Save_OK;
		}
		/// <summary>
		/// Writes the whole collection, not just the selected rule. On success the current rule and
		/// the selected entry are marked saved and Save is disabled. On failure the code goes to
		/// ShowFileIOError and Save stays enabled.
		/// </summary>
		private void SaveRule()
		{
			if (lsRules.SelectedIndex >= 0)
			{
				IOReturnCodes lReturn = ApplicationManager.GetManager().SaveADFLibrary(this._RuleLibraryData);
				if (lReturn == IOReturnCodes.ADF_Library_Save_OK)
				{
					this._RuleLeaving.IsSavedToLibrary = true;
					this._RuleLibraryData[lsRules.SelectedIndex].IsSavedToLibrary = true;
					btnSave.IsEnabled = false;
				}
				else
				{
					ShowFileIOError(lReturn, IOCategory.ADFLibrary);
					btnSave.IsEnabled = true;
				}
			}
		}
		/// <summary>
		/// Maps both general codes and library-save codes onto the same dialogs, and file and
		/// directory access errors share one dialog. OK and unmapped codes return before any dialog
		/// is shown.
		/// </summary>
		private void ShowFileIOError(IOReturnCodes ErrorCode, IOCategory Category)
		{
			MessageDialog dlg = new MessageDialog();

			switch (ErrorCode)
			{
			case IOReturnCodes.Directory_DoesNotExist:
			case IOReturnCodes.ADF_Library_Save_Dir_DOES_NOT_EXIST:
				dlg.SetMessageDialogType(MessageDialogType.ADFRuleFIleIO_Directory_DoesNotExist, Category);
				break;
			case IOReturnCodes.File_DoesNotExist:
			case IOReturnCodes.ADF_Library_Save_File_DOES_NOT_EXIST:
				dlg.SetMessageDialogType(MessageDialogType.ADFRuleFIleIO_File_DoesNotExist, Category);
				break;
			case IOReturnCodes.UserError:
				dlg.SetMessageDialogType(MessageDialogType.ADFRuleFIleIO_UserError, Category);
				break;
			case IOReturnCodes.IoError:
			case IOReturnCodes.ADF_Library_Save_Io_Error:
				dlg.SetMessageDialogType(MessageDialogType.ADFRuleFIleIO_IoError, Category);
				break;
			case IOReturnCodes.DirectoryAccessError:
			case IOReturnCodes.ADF_Library_Save_Dir_Access_Error:
			case IOReturnCodes.ADF_Library_Save_File_Access_Error:
				dlg.SetMessageDialogType(MessageDialogType.ADFRuleFIleIO_DirectoryAccessError, Category);
				break;
			case IOReturnCodes.OK: return;
			default: return;
			}
			dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
			dlg.ShowDialog();
		}
		/// <summary>
		/// The hint text and the card swap visibility, so the card shows only while a rule is
		/// selected.
		/// </summary>
		private void ShowRuleCard()
		{
			if (lsRules.SelectedIndex >= 0)
			{
				tbkInformation.Visibility = System.Windows.Visibility.Collapsed;
				spRuleCardAndButtons.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				tbkInformation.Visibility = System.Windows.Visibility.Visible;
				spRuleCardAndButtons.Visibility = System.Windows.Visibility.Collapsed;
			}

		}

		/// <summary>
		/// Events raised before the control is loaded are ignored, so the card is not touched
		/// during the first binding.
		/// </summary>
		private void lsRules_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (IsLoaded)
				ShowRuleCard();
		}

		/// <summary>
		/// Handles a move to another rule. Unless the previous rule was just created, an unsaved
		/// previous rule goes through SaveChanges, and a false result puts the selection back and
		/// stops. Otherwise the new rule becomes _RuleLeaving with a fresh undo clone and index,
		/// the card loads it, and Save follows its saved flag.
		/// </summary>
		private void lsRules_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (IsLoaded)
			{
				ShowRuleCard();
				if (lsRules.SelectedIndex >= 0)
				{
					// Moving back to _IndexLeaving, as the branch below does when the user cancels, goes
					// to the else branch and reloads the card without prompting again.
					if (_IndexLeaving != lsRules.SelectedIndex)
					{
						if (_IsNewRule == false)
						{
							if ((this._RuleLeaving != null) && (this._RuleLeaving.IsSavedToLibrary == false))
								if (SaveChanges() == false)
								{
									lsRules.SelectedIndex = _IndexLeaving;
									return;
								}
						}
						else
							_IsNewRule = false;
						this._RuleLeaving = lsRules.SelectedItem as ADFRule;
						ADFRule lrule = this._RuleLeaving;
						if (lrule != null)
							this._RuleUndoBackup = lrule.Clone();
						this._IndexLeaving = lsRules.SelectedIndex;
						ucConfigModifyDataCard.LoadADFRule(lsRules.SelectedItem as ADFRule, 0);
						if ((lsRules.SelectedItem as ADFRule).IsSavedToLibrary)
							btnSave.IsEnabled = false;
						else
							btnSave.IsEnabled = true;
					}
					else
					{
						if (this._RuleLeaving != null)
							ucConfigModifyDataCard.LoadADFRule(this._RuleLeaving, _IndexLeaving);
					}
				}
			}
		}
		/// <summary>
		/// Remembers the selected rule by name, reloads every rule from the manager, and reselects
		/// the rule with that name, or none if it is gone. If several rules match, the last one
		/// wins. _RuleLeaving and _IndexLeaving are reset first, so the restored selection counts
		/// as new and loads without a save prompt.
		/// </summary>
		private void RefreshADFLibrary()
		{
			Dictionary<int, ADFRule> lADFRuleData;
			ADFRule lSelectedItem = null;
			int selectedIndex = -1;
			
			Keyboard.ClearFocus(); //To refresh the currente card.
			if (lsRules.SelectedIndex >= 0)
				lSelectedItem = lsRules.Items[lsRules.SelectedIndex] as ADFRule;
			
			ApplicationManager.GetManager().GetADFLibrary(out lADFRuleData);
			this._RuleLibraryData.Clear();
			this._RuleLeaving = null;
			this._IndexLeaving = -1;

			foreach (ADFRule rule in lADFRuleData.Values)
			{
				if (lSelectedItem != null)
					 if(rule.Name.Equals(lSelectedItem.Name))
						selectedIndex = _RuleLibraryData.Count;
				this._RuleLibraryData.Add(rule);
			}
			lsRules.SelectedIndex = selectedIndex;
		}
		/// <summary>
		/// A blank name is reverted from the undo copy instead of being saved.
		/// </summary>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{
			if (ucConfigModifyDataCard.txtRuleName.Text.Trim() == "")
			{
				ShowRuleNameInvalidError();
				ucConfigModifyDataCard.txtRuleName.Text = this._RuleUndoBackup.Name;
				this._RuleLeaving.Name = _RuleUndoBackup.Name.Clone() as string;
				lsRules.Items.Refresh();
				return;
			}
			if (this._RuleLeaving != null)
				SaveRule();
		}
		/// <summary>
		/// Builds the base for a copy's name from resource strings. If the name holds the Copy2
		/// text followed only by digits, it is cut to end one character before the end of that
		/// text. For a key of length 4 at position 6 followed by 12, the first 9 characters are
		/// kept. Otherwise, including when the key is absent or ends the name, Copy1 is appended.
		/// </summary>
		private string SplitCopiedRuleName(string name)
		{
			string lKey = NGConfigTabContentRes.Copy2;
			int countPos = name.LastIndexOf(lKey);
			if (countPos >= 0 && name.Length > countPos + lKey.Length)
			{
				if (name.ToCharArray(countPos + lKey.Length, name.Length-(countPos + lKey.Length)).Any(c => !(c >= '0' && c <= '9')))
					return name + NGConfigTabContentRes.Copy1;
				return name.Substring(0, countPos + lKey.Length - 1);
			}
			return name + NGConfigTabContentRes.Copy1;
		}
		/// <summary>
		/// Clones the selected rule and names it through SplitCopiedRuleName and GetNewRuleName so
		/// it does not clash. The copy is then appended, selected and written to the library at
		/// once. Save stays enabled only if that write failed.
		/// </summary>
		private void btnCopy_Click(object sender, RoutedEventArgs e)
		{
			ADFRule lNewRule = null;
			if (lsRules.SelectedItem != null)
			{
				lNewRule = (lsRules.SelectedItem as ADFRule).Clone();
				lNewRule.Name = GetNewRuleName(SplitCopiedRuleName(lNewRule.Name));
				this._RuleLibraryData.Add(lNewRule);
				lsRules.SelectedIndex = lsRules.Items.Count - 1;
				bool lSaved = SaveLibrary();
				(lsRules.Items[lsRules.SelectedIndex] as ADFRule).IsSavedToLibrary = lSaved;
				btnSave.IsEnabled = !lSaved;
			}
		}
		/// <summary>
		/// Exports only the selected rule, suggesting its name plus the configured extension. Only
		/// a result other than OK shows a dialog, so success is silent.
		/// </summary>
		private void btnExport_Click(object sender, RoutedEventArgs e)
		{
			string lFilePath = String.Empty;
			string lFileName = string.Empty;
			IOReturnCodes lResult = IOReturnCodes.OK;
			lFilePath = NGCommonDialogs.ExportRule(ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-export" + "/location"),
						(lsRules.SelectedItem as ADFRule).Name + ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-export" + "/extension"),
						ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-export" + "/extension"),
						ApplicationManager.GetManager().Resources.GetSettingNode(@"/appconfig/" + "settings" + "/" + "file" + "/" + "adf-rule-export" + "/filter"),
						false);
			if (lFilePath != null)
			{
				lResult = ApplicationManager.GetManager().ExportADFRule(lsRules.SelectedItem as ADFRule, lFilePath);
				string[] lFilePathSplit;
				lFilePathSplit = lFilePath.Split(new char[] { '\\' });
				if (lFilePathSplit.Length > 0)
					lFileName = lFilePathSplit[lFilePathSplit.Length - 1];

				if (lResult != IOReturnCodes.OK)
					ShowFileIOError(lResult, IOCategory.ADFRule);
			}
		}
		/// <summary>
		/// Asks for confirmation. On Yes the selected rule is removed, the selection is cleared,
		/// and every tracking field is reset, so no save prompt refers to the removed rule.
		/// </summary>
		private void btnDelete_Click(object sender, RoutedEventArgs e)
		{
			MessageDialog dlg = new MessageDialog();
			dlg.SetMessageDialogType(MessageDialogType.DeleteRuleFromADFLibrary, null);
			dlg.Owner = ApplicationManager.GetManager().MainWindowObject as Window;
			dlg.ShowDialog();
			if (dlg.ActionType == MessageActionType.Yes)
			{
				this._RuleLibraryData.Remove(lsRules.SelectedItem as ADFRule);
				lsRules.SelectedIndex = -1;
				this._RuleLeaving = null;
				this._RuleUndoBackup = null;
				this._IndexLeaving = -1;
			}
			if (this._RuleLibraryData.Count == 0)
			{
				ucConfigTabMenu.mniExportLibrary.IsEnabled = false;
				ucConfigTabMenu.mniRefreshLibrary.IsEnabled = false;
			}
			// The library is saved only when the rule was deleted.
			if (dlg.ActionType == MessageActionType.Yes)
				this.SaveLibrary();
		}

		/// <summary>
		/// Unsubscribing on focus loss means changes the card raises while unfocused do not reach
		/// the RuleModified handler.
		/// </summary>
		private void ucConfigModifyDataCard_LostFocus(object sender, RoutedEventArgs e)
		{
			if (this._IsModifyHandlerActive == true)
			{
				ucConfigModifyDataCard.RuleModified -= new ConfigModifyDataCard.RuleModifiedDelegate(ucConfigModifyDataCard_RuleModified);
				this._IsModifyHandlerActive = false;
			}

		}

		/// <summary>
		/// Subscribes RuleModified when the card gains focus. The flag keeps the handler from being
		/// added twice across repeated focus events.
		/// </summary>
		private void ucConfigModifyDataCard_GotFocus(object sender, RoutedEventArgs e)
		{
			if (this._IsModifyHandlerActive == false)
			{
				ucConfigModifyDataCard.RuleModified += new ConfigModifyDataCard.RuleModifiedDelegate(ucConfigModifyDataCard_RuleModified);
				this._IsModifyHandlerActive = true;
			}
		}
	}
}
