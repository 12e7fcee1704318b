/*
 * Builds a scrollable list with one row per zone from the zone repository. Each row's colours,
 * texts, image, visibility and height are bound to that zone's model and to the main page height.
 * The whole list is rebuilt whenever the connected zone count changes. Tapping a row may store the
 * zone's Id and navigate to the zone detail view. A switch on the row forwards its state change to
 * the view model with the zone.
 */
using Pt41Lib.AppSpecificClases;
using Pt41Lib.AppSpecificValueConverters;
using Pt41Lib.AppSpecificConstants;
using Pt41Lib.Data;
using Pt41Lib.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using SharedProjectQuamemex.Views;
using SharedProjectQuamemex.SkiasVisuals;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.ComProtocolBase;
using System.ComponentModel;
using SharedProjectQuamemex.Helpers.NavigationHelpers;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZonesMainListScroll : ScrollView
    {
        /// <summary>
        /// Taken from the binding context that InitializeComponent sets up. If it is not a
        /// MainPageViewModel, the cast throws. If it is null, building any row fails when the row
        /// reads CurrentApp.
        /// </summary>
        readonly MainPageViewModel _viewModel;
        /// <summary>
        /// Holds the grid of each row built by the last CreateLayout call. It is cleared there
        /// together with the stack.
        /// </summary>
        List<Grid> elementGrids = new List<Grid>();

        public ZonesMainListScroll()
        {
            InitializeComponent();

            _viewModel = (MainPageViewModel)BindingContext;

            CreateLayout();
            // The handler runs for every later change of the count and rebuilds the rows from the
            // repository.
            Pt41Config.Instance.AddPropertyChanged(nameof(Pt41Config.Instance.ConnectedZonesCount), OnZonesCountChanged);
        }

        void OnZonesCountChanged(object sender, PropertyChangedEventArgs e)
        {
            // Marshals the rebuild onto the UI thread, because it replaces children of a visual
            // element.
            Device.BeginInvokeOnMainThread(() => CreateLayout());
        }

        /// <summary>
        /// Throws away every row and builds them again, so calling it more than once never
        /// duplicates rows.
        /// </summary>
        public void CreateLayout()
        {
            elementGrids.Clear();
            ZonesStack.Children.Clear();

            // Starts at -1 so that the first zone gets index 0.
            var index = -1;

            // Used only to spot the last row. If it differs from what GetAll yields, the last row
            // keeps the plain padding.
            var zonesCount = Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetCount();

            foreach (var item in Pt41SpecificData.GetInstance().Repositories.ZoneRepository.GetAll())
            {
                index++;

                var padding = new Thickness(0, 1, 0, 1);

                // With three zones the paddings are (0,2,0,1), (0,1,0,1) and (0,1,0,2). With one
                // zone the first branch wins, so the bottom padding stays 1.
                if (index == 0)
                {
                    padding = new Thickness(0, 2, 0, 1);
                }
                else if (index == zonesCount - 1)
                {
                    padding = new Thickness(0, 1, 0, 2);
                }

                // The grey padding around the grid shows as a thin border between rows.
                var contentView = new ContentView
                {
                    Padding = padding,
                    BackgroundColor = SharedVisualConstants.GreyColorElementsAndUnselected
                };

                contentView.SetBinding(IsVisibleProperty, new Binding { Source = item, Path = nameof(ZoneModel.IsVisible) });

                // The zone itself becomes the command parameter, so the handler knows which row
                // was tapped.
                contentView.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = ZoneSelectedCommand,
                    CommandParameter = item
                });

                var backgroundBinding = new Binding { Source = item, Path = nameof(ZoneModel.ShouldHaveBlueBackground) };
                // Selected zones get a blue background. All others take the page background.
                backgroundBinding.Converter = new BoolToObjectConverter<Color> { TrueObject = SharedVisualConstants.SelectedBlueBgColor, FalseObject = SharedVisualConstants.PageBackground };

                var Grid = new Grid();
                Grid.SetBinding(BackgroundColorProperty, backgroundBinding);

                // The row height follows the main page height through the converter, with a
                // minimum of 45 and a ratio of 0.05, so rows resize when the page size changes.
                var heightSetter = new Binding
                {
                    Source = _viewModel.CurrentApp.MainPage,
                    Path = nameof(_viewModel.CurrentApp.MainPage.Height),
                    Converter = new RootHeightToReguestedHeightConverter { MinHeight = 45, ParentRatio = 0.05 }
                };

                Grid.SetBinding(HeightRequestProperty, heightSetter);

                // Columns: the state bar, the device image, the text taking all remaining width,
                // and the switch.
                Grid.ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition {Width = GridLength.Auto},
                new ColumnDefinition {Width = GridLength.Auto},
                new ColumnDefinition {Width = GridLength.Star},
                new ColumnDefinition {Width = GridLength.Auto}
            };

                var stateBlock = new StackLayout
                {
                    WidthRequest = 10
                };

                var colorBinding = new Binding { Source = item, Path = nameof(ZoneModel.ColorToBeShown), Converter = new ZoneStateToColorConverter() };

                stateBlock.SetBinding(BackgroundColorProperty, colorBinding);

                var image = new Image();

                var imgBinding = new Binding { Source = item, Path = nameof(ZoneModel.ConnectedDevType), Converter = new DeviceTypeToImageSourceConverter() };

                image.SetBinding(Image.SourceProperty, imgBinding);

                var textStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center
                };

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    Style = SharedVisualConstants.LabelWhiteStyle
                };

                nameLabel.SetBinding(Label.TextProperty, new Binding { Source = item, Path = nameof(ZoneModel.Name) });

                textStack.Children.Add(nameLabel);

                var tempStackLay = new StackLayout { Orientation = StackOrientation.Horizontal };

                // The temperature line shows only when the connected device type is in
                // OnSwitchEnabledTrueValues.
                tempStackLay.SetBinding(IsVisibleProperty, new Binding
                {
                    Source = item,
                    Path = nameof(ZoneModel.ConnectedDevType),
                    Converter =
                        new ObjectToBoolConverter<ConnectedDeviceType, bool>
                        {
                            ReturnTrue = true,
                            ReturnFalse = false,
                            TrueObjects = VisualConstants.OnSwitchEnabledTrueValues
                        }
                });

                var tempNameLabel = new Label { Style = SharedVisualConstants.LabelGrayStyle, Text = SharedProjectQuamemex.LocalizationManager.Pt41Strings.Current };

                var tempValueLabel = new Label { Style = SharedVisualConstants.LabelBlueStyle, FontAttributes = FontAttributes.Bold };

                tempValueLabel.SetBinding(Label.TextProperty, new Binding { Source = item, Path = nameof(ZoneModel.DisplayedTemp) });

                tempStackLay.Children.Add(tempNameLabel);
                tempStackLay.Children.Add(tempValueLabel);

                textStack.Children.Add(tempStackLay);

                var keepingSwitch = new ImageSwitch
                {
                    StateChangedCommand = _viewModel.IsManagedByKeepingChangedCommand,
                    StateChangedCommandParam = item,
                    OffImage = VisualConstants.AttenuationOffImageSource,
                    OnImage = VisualConstants.AttenuationOnImageSource
                };

                // OneWay means toggling the switch never writes back to the model. The change
                // reaches the view model only through StateChangedCommand.
                var keepingTempBinding = new Binding { Source = item, Path = nameof(ZoneModel.IsTempManagedByKeepingTemp), Mode = BindingMode.OneWay };

                var SwitchVisibleBinding = new Binding { Source = item, Path = nameof(ZoneModel.IsKeepingTempSetable) };

                keepingSwitch.SetBinding(ImageSwitch.IsOnProperty, keepingTempBinding);
                keepingSwitch.SetBinding(IsVisibleProperty, SwitchVisibleBinding);

                Grid.Children.Add(stateBlock);
                Grid.Children.Add(image);
                Grid.Children.Add(textStack);
                Grid.Children.Add(keepingSwitch);

                // The column indexes must match the four ColumnDefinitions above.
                Grid.SetColumn(stateBlock, 0);
                Grid.SetColumn(image, 1);
                Grid.SetColumn(textStack, 2);
                Grid.SetColumn(keepingSwitch, 3);

                contentView.Content = Grid;

                elementGrids.Add(Grid);

                ZonesStack.Children.Add(contentView);
            }
        }

        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public Command<ZoneModel> ZoneSelectedCommand => _ZoneSelectedCommand ?? (_ZoneSelectedCommand = new Command<ZoneModel>(ZoneSelectedCommandExecute, ZoneSelectedCommandCanExecute));
        /// <summary>
        /// Every tap can run. The check happens in the execute method instead.
        /// </summary>
        bool ZoneSelectedCommandCanExecute(ZoneModel param)
        {
            return true;
        }

        void ZoneSelectedCommandExecute(ZoneModel param)
        {
            // The view model decides whether this zone opens a detail view. If it does not, the
            // tap does nothing.
            if (_viewModel.ShouldGoToZoneDetail(param))
            {
                // The Id is written before the navigation call, so it is already set when
                // navigation begins.
                ComProtocolConfig.Instance.SelectedProgramId = param.Id;
                _viewModel.CurrentApp.NavigationManager.NavigateToView(new NavigationItem(typeof(ZonesMainListScroll), typeof(ZoneDetailView), false, false), true);
            }
        }

        Command<ZoneModel> _ZoneSelectedCommand;
    }
}
