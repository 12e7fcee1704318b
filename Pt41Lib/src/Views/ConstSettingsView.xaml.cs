/*
 * Builds a device settings screen in code. After the XAML loads, the constructor takes the view
 * model from the binding context and adds controls to TopStack in a fixed top-to-bottom order.
 * Each control's value or switch state is bound to a shared config singleton, and user edits are
 * sent through a view model command. Many rows show only while the service-mode binding is true,
 * and the password buttons show only while a device is connected. InitializeComponent must run
 * before BindingContext and TopStack are read.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Pt41Lib.ViewModels;
using SharedProjectQuamemex.SkiasVisuals;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.ValueConverters;
using Pt41Lib.Data;
using SharedProjectQuamemex.VisualElementsNoSkiaEfModels.ViewGenerators;
using SharedProjectQuamemex.LocalizationManager;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.CustomTypes;

namespace Pt41Lib.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ConstSettingsView : ScrollView
    {
        /// <summary>
        /// Assigned once in the constructor. Every command wired below comes from it, so
        /// GetServicePasswordStack needs it assigned before it is called.
        /// </summary>
        ConstSettingsViewModel _viewModel;
        public ConstSettingsView ()
        {
            InitializeComponent();

			// If the XAML binding context is null, the cast yields null and the first command
			// access below throws NullReferenceException. If it holds a different type, the cast
			// throws InvalidCastException.
			_viewModel = (ConstSettingsViewModel)BindingContext;

			var headerLabel = ViewHelper.GetDetailHeaderLabelLayout(new Binding() { Source = SharedVisualConstants.SetConstsImageSource },
				Pt41Strings.SettingsHeader, true);

			TopStack.Children.Add(headerLabel);

            // The left side is normal mode, so IsNormalNotSummerMode being true shows normal mode
            // as selected and false shows summer mode.
            var normalSummerModeSelector = new RadialItemsSelector()
            {
                Style = SharedVisualConstants.RadialItemsSelectorStyle,
                LeftText = Pt41Strings.NormalMode,
                RightText = Pt41Strings.SummerMode,
                StateChangedCommand = _viewModel.IsNormalModeSelectedChangedCommand
            };
			normalSummerModeSelector.SetBinding(RadialItemsSelector.IsLeftSelectedProperty, 
                new Binding { Source = ComProtocolConfig.Instance, Path = "IsNormalNotSummerMode" });

            TopStack.Children.Add(normalSummerModeSelector);

			// The slider is given a range of 3 to 39 with a step of 0.5, for example 21.5, and its
			// label uses one decimal and a degree sign.
			var keepingTemperatureSlider = new StepSlider<double>() 
            { 
                Step = 0.5,
                Style = SharedVisualConstants.GetStepSliderTempStyle<double>(),
				TouchEndedCommand = _viewModel.KeepingTempTouchEndedCommand, MinValue = 3, MaxValue = 39 };
			// The value follows ComProtocolConfig.KeepingTemp. The edited value is handed to
			// KeepingTempTouchEndedCommand when the touch ends.
			keepingTemperatureSlider.SetBinding(StepSlider<double>.ValueProperty, new Binding() { Source = ComProtocolConfig.Instance, Path = "KeepingTemp" });
			ViewHelper.AddRightLeftLabelsForSliderAndSlider(
				TopStack,
				Pt41Strings.Downturn,
				keepingTemperatureSlider,
				"{0:F1}°");

            // Adds a min/max range row spanning 2 to 99.5, with separate commands for the upper
            // and lower ends.
            SettingsPageViewsGenerator.AddMinMaxRangeSlider(TopStack, 2, 99.5, _viewModel.MaxTempTouchEndedCommand, _viewModel.MinTempTouchEndedCommand);

            // The hysteresis selection path is built with nameof, so renaming IsHysteresisSelected
            // keeps it in step. The other rows use literal path strings.
            SettingsPageViewsGenerator.AddRegulationStack(
                TopStack,
                false,
                _viewModel.IsHysteresisSelectedChangedCommand,
                _viewModel.HysteresisTempTouchEndedCommand,
                _viewModel.MinMinutesNumberHystTouchEndedCommand,
                _viewModel.PiIntervalLengthTouchEndedCommand,
                _viewModel.MinMinutesNumberPiTouchEndedCommand,
                _viewModel.PiBandwidthTouchEndedCommand,
                ViewHelper.GetIsInServiceModeBinding(),
                isHysteresisSelectedBinding: new Binding() { Source = ComProtocolConfig.Instance, Path = nameof(ComProtocolConfig.Instance.IsHysteresisSelected) });


            // The temperature correction can be negative, from -5 to +5 in 0.1 steps, for example
            // -1.3°.
            var tempCorrectionSlider = new StepSlider<double>()
            { 
                Style = SharedVisualConstants.GetStepSliderTempStyle<double>(),
				Step = 0.1,
				MinValue = -5,
				MaxValue = 5,
				TouchEndedCommand = _viewModel.TempCorrectionTouchEndedCommand
			};
            // The slider and its label row each get their own service-mode binding from a separate
            // helper call.
            tempCorrectionSlider.SetBinding(View.IsVisibleProperty, ViewHelper.GetIsInServiceModeBinding());
			tempCorrectionSlider.SetBinding(StepSlider<double>.ValueProperty, new Binding() { Source = ComProtocolConfig.Instance, Path = "TempCorrection" });
            
			ViewHelper.AddRightLeftLabelsForSliderAndSlider(
				TopStack,
				Pt41Strings.TempCorrection,
				tempCorrectionSlider,
				"{0:F1}°",
				ViewHelper.GetIsInServiceModeBinding());

			// Unlike the temperature rows, this value is shown with the "{0} min" format and no
			// fixed decimals.
			var hysteresisValveBoilerSlider = new StepSlider<double>()
			{
				Style = SharedVisualConstants.GetStepSliderTempStyle<double>(),
				Step = 0.5,
                MinValue = 0,
                MaxValue = 5,
				TouchEndedCommand = _viewModel.HysteresisValveBoilerTouchEndedCommand
			};
			hysteresisValveBoilerSlider.SetBinding(View.IsVisibleProperty, ViewHelper.GetIsInServiceModeBinding());
            hysteresisValveBoilerSlider.SetBinding(StepSlider<double>.ValueProperty, new Binding() { Source = ComProtocolConfig.Instance, Path = "HysteresisValveBoiler" });

			ViewHelper.AddRightLeftLabelsForSliderAndSlider(
				TopStack,
				Pt41Strings.HysteresisValveBoiler,
				hysteresisValveBoilerSlider,
				"{0} min",
				ViewHelper.GetIsInServiceModeBinding());

			// The visibility argument is the helper method itself, not a Binding, so the helper
			// can create the binding it needs.
			ViewHelper.AddSingleSwitchAndLabel(
				TopStack,
				Pt41Strings.ClipAccordingCurrentUnit,
                ViewHelper.GetBinding(Pt41Config.Instance, nameof(Pt41Config.Instance.IsClipAccordingCurrentActive)),
                _viewModel.IsClipAccordingCurrentChangedCommand, isVisibleGetBinding: ViewHelper.GetIsInServiceModeBinding);

			var button = new Button
			{
				Style = SharedVisualConstants.BlueButtonStyle,
				Text = Pt41Strings.ChangePassword,
				Command = _viewModel.ChangePasswordCommand
            };

			// The change-password button shows only while ComProtocolConfig reports a connected
			// device.
			button.SetBinding(View.IsVisibleProperty, ViewHelper.GetBinding(ComProtocolConfig.Instance, nameof(ComProtocolConfig.Instance.IsAnyDeviceConnected)));
			TopStack.Children.Add(button);

            var servicePasswordStack = GetServicePasswordStack();

            TopStack.Children.Add(servicePasswordStack);

            // The factory reset row's visibility comes from AppData.IsResetButtonVisible, not from
            // service mode.
            ViewHelper.AddLabelAndButton(
                TopStack,
                Pt41Strings.FactoryResetButtonText,
                Pt41Strings.Execute,
                _viewModel.FactoryResetCommand, new Binding() { Source = _viewModel.CurrentApp.AppData, Path = "IsResetButtonVisible" });

			// The more-configs switch shows only when ConfigsCount is exactly 1. For example, a
			// count of 1 gives true, while 0 or 2 gives false.
			ViewHelper.AddSingleSwitchAndLabel(
				TopStack,
                Pt41Strings.UseMoreConfigs,
				ViewHelper.GetBinding(SharedConfig.Instance, nameof(SharedConfig.Instance.IsMoreConfigsEnabled)), 
                _viewModel.IsMoreConfigsSelectedChangedCommand,
                isVisibleGetBinding: () => ViewHelper.GetBinding(SharedConfig.Instance, nameof(SharedConfig.Instance.ConfigsCount), new FunctionsConverter<int, bool>() { ConvertValueFunc = (int i) => i == 1 })
                );
        }

        /// <summary>
        /// Returns a stack holding the two service-password buttons without adding it anywhere. The
        /// constructor adds it to TopStack. The whole stack is hidden while no device is connected.
        /// </summary>
        public StackLayout GetServicePasswordStack()
        {
            var totalStack = new StackLayout()
            {
                Padding = SharedVisualConstants.PagesPaddingDown
            };
            totalStack.SetBinding(View.IsVisibleProperty, ViewHelper.GetBinding(ComProtocolConfig.Instance, nameof(ComProtocolConfig.Instance.IsAnyDeviceConnected)));

            var enterServiceModeButton = new Button()
            {
                Style = SharedVisualConstants.BlueButtonStyle,
                Text = Pt41Strings.EnterServiceMode,
                Command = _viewModel.EnterServiceModeCommand//Service/Factory Mode
            };

			var enterServiceModeBinding = ViewHelper.GetIsInServiceModeBinding();
			// This converter inverts the service-mode flag. As a result, Enter Service Mode shows
			// only outside service mode and Change Service Password shows only inside it, so
			// exactly one of the two is visible while connected.
			enterServiceModeBinding.Converter = new FunctionsConverter<bool, bool> { ConvertValueFunc = (bool b) => !b };

			enterServiceModeButton.SetBinding(View.IsVisibleProperty, enterServiceModeBinding);


            var changeServicePasswordButton = new Button()
            {
                Style = SharedVisualConstants.BlueButtonStyle,
                Text = Pt41Strings.ChangeServicePassword,
                Command = _viewModel.ChangeServicePasswordCommand//Service/Factory Mode
            };

            changeServicePasswordButton.SetBinding(View.IsVisibleProperty, ViewHelper.GetIsInServiceModeBinding());

            // The enter button is added first, so it sits above the change button within the
            // stack.
            totalStack.Children.Add(enterServiceModeButton);
            totalStack.Children.Add(changeServicePasswordButton);

            return totalStack;
        }
    }
}
