/*
 * Code-behind for the main page. It supplies the base page with its XAML grids and stacks. On each
 * size change it waits for the database, runs one-time startup cleanup, and then forwards the
 * event to the navigation manager.
 */
using System;
using SharedProjectQuamemex.Helpers;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pt41Lib.ViewModels;
using Pt41Lib.Data;
using Pt41Lib.Views;
using SharedProjectQuamemex.CustomTypes;

namespace Pt41Lib.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage: SharedProjectQuamemex.Pages.MainPageBase {
		private readonly MainPageViewModel _viewModel;
		bool isWaitingForDb;

		public MainPage() {
			this.InitializeComponent();
			// Read after InitializeComponent has loaded the XAML; a context of any other type
			// makes this cast throw.
			_viewModel = (MainPageViewModel) this.BindingContext;
		}

		protected async void OnSizeChanged(object sender, EventArgs e)	{
			if (Height <= 0)
				return;
			// While one call is polling, later calls return here without reaching
			// NavigationManager.OnSizeChanged; the polling call makes that call once its wait
			// ends.
			if (isWaitingForDb)
				return;

			// Polls every 100 ms; the flag is set only if the database was not ready on entry.
			while (!_viewModel.CurrentApp.IsDbReady)	{
				isWaitingForDb = true;

				await Task.Delay(100);
			}
			isWaitingForDb = false;

			if (!WasLoaded)
			{
				WasLoaded = true;

				var selectedConfigView = MainGrid.Children.FirstOrDefault(x => x is ConfigsView);
				if (selectedConfigView != null)
					MainGrid.Children.Remove(selectedConfigView);

				// On iOS the loading overlay stays up two more seconds before it is hidden.
				if (Device.RuntimePlatform == Device.iOS)
					await Task.Delay(2000);
				
				DialogsManager.MyHideLoading();

				if (ConfigurationsManager.SelectedConfig != null) {
					Pt41SpecificData.GetInstance().AppWidthDataNotGen.SelectedDevice.Name = ConfigurationsManager.SelectedConfig.Name;
				}
			}

			_viewModel.CurrentApp.NavigationManager.OnSizeChanged();
		}

		Command _backClickedCommand;
		public override Command BackClickedCommand {
			get {
				// Built once and cached. Executing it goes back, then reruns OnSizeChanged with
				// null arguments; that call is not awaited, so the command returns before the work
				// ends.
				return _backClickedCommand ?? (_backClickedCommand = new Command ((obj) => {
													_viewModel.CurrentApp.NavigationManager.OnBack (true);
													OnSizeChanged (this, null);
													return;
												}, (obj) => { return true; }));
			}
		}

		public override Func<int> GetBackNavigationItemsCount {
			get {
				return () => _viewModel.CurrentApp.NavigationManager.BackNavigationItemsCount;
			}
		}

		public override StackLayout ToastStack
		{
			get
			{
				return ToastStackXaml;
			}
		}

		public override ContentView PagesDelimiter {
			get {
				return PagesDelimiterXaml;
			}
		}

		public override void MakeLoadingsGridVisible()	{
			LoadingGridXaml.IsVisible = true;
		}

		public override void MakeLoadingsGridInVisible()	{
			LoadingGridXaml.IsVisible = false;
		}

		public override Grid GetDialogsGrid()	{
			return DialogsGridXaml;
		}

		public override Grid ViewsGrid {
			get {
				return MainGrid;
			}
		}

		public override void AddTopGrid(Grid topGrid) {
			MainGrid.Children.Add (topGrid);
		}

		public override void AddAlternativeTopGrid(Grid alternativeTopStack) {
			ViewHelper.AddElementToGrid(alternativeTopStack, MainGrid, 1, 0, 1, 3);
		}
	}
}
