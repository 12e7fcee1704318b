/*
 * Lists the configuration database files that ConfigurationsManager reports as tappable rows, and
 * handles selecting, renaming, exporting, deleting and importing them. RedrawLayout rebuilds the
 * rows on the main thread, passing each ConfigurationModel as the parameter to
 * ConfigurationSelectedCommand for the row and to ShowActionsCommand for its edit image. Rename,
 * delete and import change files on disk and then call RedrawLayout, so the list follows the
 * folder contents. The constructor takes the view model from the XAML BindingContext and links it
 * back to this view before the first redraw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Pt41Lib.Data;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.CustomTypes;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.Helpers;
using FileHelpers = SharedProjectQuamemex.Helpers.FileHelpers;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.SharedConstants;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigsView : Grid
    {
       
        
        /// <summary>
        /// Cast from the BindingContext set in XAML; it supplies AddConfigurationCommand for the
        /// add button.
        /// </summary>
        readonly ConfigsViewModel _viewModel;

        Command<ConfigurationModel> _showActionsCommand;
        public Command<ConfigurationModel> ShowActionsCommand
        {
            get
            {
                // Created lazily once, so the edit images of all rows share one command instance.
                return _showActionsCommand ?? (_showActionsCommand = new Command<ConfigurationModel>(ShowActionsCommandExecute, ShowActionsCommandCanExecute));
            }
        }

        bool ShowActionsCommandCanExecute(ConfigurationModel param)
        {
            return true;
        }

        async void ShowActionsCommandExecute(ConfigurationModel param)
        {
            List<string> allTitles = new List<string>();

            allTitles.Add(Pt41Strings.Rename);
            // Export is offered only on UWP; on other platforms the sheet holds Rename and Delete.
            if (Device.RuntimePlatform == Device.UWP)
            {
                allTitles.Add(Pt41Strings.Export);
            }
            allTitles.Add(Pt41Strings.Delete);


            // The identity selector makes action.Data the chosen title string; when the sheet is
            // dismissed it is null and nothing happens.
            var action =await DialogsManager.DisplayActionSheet(param.Name, allTitles, (s) => s);
            


            if (action.Data != null)
            {
                if (action.Data == Pt41Strings.Rename)
                {
                    RenameCentralUnitCommandExecute(param);
                }
                else if (action.Data == Pt41Strings.Delete)
                {
                    DeleteConfigCommandExecute(param);
                }
                else if (action.Data == Pt41Strings.Export)
                {
                    await new ImportExportHelper().ExportToFileOrEmail(param.FilePath, param.Name);
                }

            }

        }

        /// <summary>
        /// Prompts for a new name, validates it, then moves the file within its directory with a
        /// .db extension; for example, renaming a config stored as old.db to "new" moves it to
        /// new.db in the same folder.
        /// </summary>
        public async void RenameCentralUnitCommandExecute(ConfigurationModel param)
        {
            try
            {
                var newName =  await DialogsManager.PromptAsync(Pt41Strings.Rename, param.Name, "", DialogsManager.DialogType.EntryTypeText);
                    

                // A null result means the prompt was cancelled, so nothing is changed.
                if (newName != null)
                {
                    // Rejects empty names, the literal "reserved", and any name already used by a
                    // listed config (a case-sensitive compare), which includes the config's own
                    // current name.
                    if (string.IsNullOrEmpty(newName) || ConfigurationsManager.GetAvaiableConfigs().Any(x => string.Equals(x.Name, newName)) || string.Equals(newName, "reserved"))
                    {
                        DialogsManager.ShowError(Pt41Strings.WrongConfigName);
                        return;
                    }
                    var destFile = Path.Combine(Path.GetDirectoryName(param.FilePath), newName + ".db");
                    File.Move(param.FilePath, destFile);
                    // Keeps the model pointing at the moved file before the list is rebuilt.
                    param.FilePath = destFile;
                    RedrawLayout();

                }
            }
            catch (Exception ex)
            {
                // Any failure, such as File.Move finding an existing destination, shows a generic
                // error and logs the exception.
                DialogsManager.ShowError(Pt41Strings.Error);
                FileHelpers.Logger.GetInstance().LogToFile(FileHelpers.LogType.Exception, ex.ToString());
                
            }
        }
        Command _importConfigCommand;
        public Command ImportConfigCommand
        {
            get
            {
                return _importConfigCommand ?? (_importConfigCommand = new Command( async() =>
                {
                    // When no permission service is registered for the platform, the import runs
                    // directly without a permission request.
                    var permission = DependencyService.Get<IAndroidPermissionGetter>();
                    if (permission != null)
                    {
                        // The import runs only inside the callback, after the permission request
                        // reports no error.
                        permission.GetExternalStoragePermission(async wasError =>
                        {
                            if (wasError)
                            {
                                DialogsManager.ShowError(Pt41Strings.Error);
                            }
                            else
                            {
                                await ImportConfig();
                            }

                        });
                    }
                    else
                    {
                        await ImportConfig();
                    }
                }, () => true));
            }
        }

        /// <summary>
        /// Copies a picked file into local storage under the same file name; Item1 gives the source
        /// path whose name is reused and Item2 the bytes written.
        /// </summary>
        public async Task ImportConfig()
        {
            var file = await new PickFileHelper().GetFileContent();
            if (file == null)
            {
                DialogsManager.ShowError(Pt41Strings.FileNotSelected);
            }
            else
            {
                // Reusing the picked file's name means the imported configuration keeps that name
                // in the list.
                var importPath = DependencyService.Get<FileHelpers.IDbFileGetter>().GetLocalFilePath(Path.GetFileName(file.Item1));
                // FileMode.CreateNew throws if a file with that name already exists, so an import
                // never overwrites an existing configuration; the user is shown an error instead.
                try
                {
                    using (FileStream stream = File.Open(importPath, FileMode.CreateNew, FileAccess.ReadWrite))
                    {
                        await stream.WriteAsync(file.Item2, 0, file.Item2.Length);
                    }
                }
                catch (IOException ex)
                {
                    DialogsManager.ShowError(Pt41Strings.Error);
                    FileHelpers.Logger.GetInstance().LogToFile(FileHelpers.LogType.Exception, ex.ToString());
                    return;
                }

                // Reached only after the write succeeded, so a failed import leaves the list
                // unchanged.
                RedrawLayout();
            }   
            
   
        }




        Command<ConfigurationModel> _centralUnitSelectedCommand;
        public Command<ConfigurationModel> ConfigurationSelectedCommand
        {
            get
            {
                return _centralUnitSelectedCommand ?? (_centralUnitSelectedCommand = new Command<ConfigurationModel>(CentralUnitSelectedCommandExecute, CentralUnitSelectedCommandCanExecute));
            }
        }

        bool CentralUnitSelectedCommandCanExecute(ConfigurationModel param)
        {
            return true;
        }
        
        /// <summary>
        /// Set on the first selection and never cleared here, so later taps on any row are ignored
        /// for the life of this view.
        /// </summary>
        bool wasAnySelected = false;
        async void CentralUnitSelectedCommandExecute(ConfigurationModel param)
        {
            if(wasAnySelected == true)
            {
                return;
            }
            wasAnySelected = true;
            // The loading indicator is not hidden in this method.
            DialogsManager.MyShowLoading(Pt41Strings.Loading + " " + param.Name);
            // Repositories are initialised from the file before SelectedConfig is assigned, so
            // whatever reacts to the selection sees them ready.
            await Pt41SpecificData.GetInstance().Repositories.Init(param.FilePath);
            ConfigurationsManager.SelectedConfig = param;
           
        }

       /// <summary>
       /// Clears and rebuilds every row, so it can be called repeatedly after any change to the
       /// files.
       /// </summary>
       public void RedrawLayout()
        {
            // Marshalled to the main thread because callers reach it after awaits and from
            // permission callbacks.
            Device.BeginInvokeOnMainThread(() =>
            {
              

                var configurations = ConfigurationsManager.GetAvaiableConfigs();
                ConfigsStack.Children.Clear();

                foreach (var item in configurations)
                {
                    var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
                    stack.BackgroundColor = SharedVisualConstants.PageBackground;
                    stack.Margin = new Thickness(0, 1, 0, 1);
                    stack.HeightRequest = 50;
                    var label = new Label
                    {
                        Margin = new Thickness(10,0,0,0),
                        Text = item.Name,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Style = SharedVisualConstants.LabelWhiteStyle,
                        VerticalOptions = LayoutOptions.Center
                    };

                    // The binding replaces the Text set above, so the label follows later changes
                    // to the model's Name.
                    label.SetBinding(Label.TextProperty, ViewHelper.GetBinding(item, "Name"));

                    stack.Children.Add(label);


                    var image = new Image { Source = SharedVisualConstants.EditImageSource, BackgroundColor = SharedVisualConstants.GreyColorElementsAndUnselected};
                    // The edit image has its own recognizer, separate from the one on the row.
                    image.GestureRecognizers.Add(new TapGestureRecognizer { Command = ShowActionsCommand, CommandParameter = item});

                    stack.Children.Add(image);
                    ConfigsStack.Children.Add(stack);

                    stack.GestureRecognizers.Add(new TapGestureRecognizer { Command = ConfigurationSelectedCommand, CommandParameter = item });

                }

                // The button commands are assigned on every redraw.
                AddConfigButton.Command = _viewModel.AddConfigurationCommand;
                ImportConfigButton.Command = ImportConfigCommand;

                // The Import button is shown only on UWP, as with Export in the action sheet.
                if(Device.RuntimePlatform !=  Device.UWP)
                {
                    ImportConfigButton.IsVisible = false;
                }
            });
        }


        /// <summary>
        /// Deletes the config's file after an OK/Cancel confirmation, then rebuilds the list.
        /// </summary>
        public async void DeleteConfigCommandExecute(ConfigurationModel param)
        {

            try
            {
                string message = Pt41Strings.GetDeleteMessage(param.Name);

                var choice = await DialogsManager.ShowOkCancelMessage(Pt41Strings.Confirm, message, DialogsManager.DialogType.EntryTypeText, Pt41Strings.Ok, Pt41Strings.Cancel);

                if (choice)
                {
                    DialogsManager.MyShowLoading(Pt41Strings.Deleting);
                    

                    // Any exception here or from the dialog is caught below and logged.
                    File.Delete(param.FilePath);
                    
                    RedrawLayout();
                }
                
            }
            catch (Exception ex)
            {

                DialogsManager.ShowError(Pt41Strings.Error);
                FileHelpers.Logger.GetInstance().LogToFile(FileHelpers.LogType.Exception, ex.ToString());
            }
            finally
            {
                // Runs on every path, including cancel, so the loading indicator shown before
                // deletion is always hidden.
                DialogsManager.MyHideLoading();
            }

        
        }


        public ConfigsView()
        {
            InitializeComponent();
            // The cast fails unless the XAML sets a ConfigsViewModel as BindingContext; linking
            // the view lets the view model call back into it.
            _viewModel = (ConfigsViewModel)BindingContext;
            _viewModel.View = this;

            if (Device.RuntimePlatform == Device.iOS)
            {
                // Adds 20 units of top padding on iOS only.
                Padding = new Thickness(0, 20, 0, 0);
            }
            // Places the header in row 0, column 0, spanning one row and one column.
            ViewHelper.AddElementToGrid(GetTopStackLayout(), this, 0,0,1,1);
            RedrawLayout();
        }
        /// <summary>
        /// Builds the blue header with the localized "choose configuration" title, indented 50
        /// units from the left.
        /// </summary>
        public static StackLayout GetTopStackLayout()
        {
            StackLayout topStack = new StackLayout { Orientation = StackOrientation.Horizontal };
            topStack.BackgroundColor = SharedVisualConstants.BlueColor;

            var topLabel = new Label { Text = Pt41Strings.ChooseConfig, VerticalOptions = LayoutOptions.Center, Style = SharedVisualConstants.LabelWhiteStyle, Margin = new Thickness(50, 0, 0, 0) };

            topStack.Children.Add(topLabel);
            return topStack;
        }

    }

}
