/*
 * Builds settings controls into a given StackLayout. Each value is a StepSlider whose Value is
 * bound by property name to ComProtocolConfig.Instance, laid out with its labels by ViewHelper,
 * and whose TouchEndedCommand reports the finished change. AddRegulationStack adds a selector
 * whose IsLeftSelected state decides which of two sub-stacks is visible, so only the hysteresis or
 * only the PI parameters show at a time.
 */
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.Helpers;
using SharedProjectQuamemex.SharedConstants;
using SharedProjectQuamemex.SkiasVisuals;
using SharedProjectQuamemex.ValueConverters;
using Xamarin.Forms;

namespace SharedProjectQuamemex.VisualElementsNoSkiaEfModels.ViewGenerators
{
    /// <summary>
    /// Settings sliders bound TwoWay to ComProtocolConfig; each runs its command when a drag ends.
    /// Temperatures go in the device's 0.5° steps. The labels are English: Pt41Strings has no such
    /// texts.
    /// </summary>
    public static class SettingsPageViewsGenerator
    {
        /// <summary>
        /// Both sliders share the same bounds; the max command comes before the min command in the
        /// parameters, the reverse of the slider order.
        /// </summary>
        public static void AddMinMaxRangeSlider(StackLayout parent, double min, double max, Command maxTempTouchEnded, Command minTempTouchEnded)
        {
            // Min is added before Max, so it sits above it in the parent stack.
            AddSlider(parent, "Min", nameof(ComProtocolConfig.TempRangeMin), min, max, 0.5, "{0:F1}°", minTempTouchEnded);
            AddSlider(parent, "Max", nameof(ComProtocolConfig.TempRangeMax), min, max, 0.5, "{0:F1}°", maxTempTouchEnded);
        }

        /// <summary>
        /// A hysteresis / PI selector and the parameters of the selected regulation. The stack is
        /// visible while isVisibleBinding is true; with isSelectorAlwaysVisible the selector stays
        /// visible outside it.
        /// </summary>
        public static void AddRegulationStack(StackLayout parent, bool isSelectorAlwaysVisible, Command isHysteresisSelectedChanged, Command hysteresisTempTouchEnded,
            Command minMinutesHystTouchEnded, Command piIntervalLengthTouchEnded, Command minMinutesPiTouchEnded, Command piBandwidthTouchEnded,
            Binding isVisibleBinding, Binding isHysteresisSelectedBinding = null)
        {
            // The outer stack holds both parameter stacks and, unless it goes to parent, the
            // selector; isVisibleBinding hides all of them together.
            var stack = new StackLayout();
            stack.SetBinding(VisualElement.IsVisibleProperty, isVisibleBinding);

            var selector = new RadialItemsSelector
            {
                Style = SharedVisualConstants.RadialItemsSelectorStyle,
                LeftText = "Hysteresis",
                RightText = "PI",
                StateChangedCommand = isHysteresisSelectedChanged
            };
            // Without an explicit binding the selector follows
            // ComProtocolConfig.Instance.IsHysteresisSelected, so the left side means hysteresis.
            selector.SetBinding(RadialItemsSelector.IsLeftSelectedProperty,
                isHysteresisSelectedBinding ?? ViewHelper.GetBinding(ComProtocolConfig.Instance, nameof(ComProtocolConfig.IsHysteresisSelected)));
            (isSelectorAlwaysVisible ? parent : stack).Children.Add(selector);

            var hysteresisStack = new StackLayout();
            // Bound to the selector itself rather than to the config, so switching sides shows the
            // matching sliders even when a custom isHysteresisSelectedBinding is used.
            hysteresisStack.SetBinding(VisualElement.IsVisibleProperty, ViewHelper.GetBinding(selector, nameof(RadialItemsSelector.IsLeftSelected)));
            // Hysteresis runs from 0.5 to 10° in 0.5° steps, which is 20 positions, and its
            // minimum time from 0 to 60 whole minutes.
            AddSlider(hysteresisStack, "Hysteresis", nameof(ComProtocolConfig.HysteresisTemp), 0.5, 10, 0.5, "{0:F1}°", hysteresisTempTouchEnded);
            AddSlider(hysteresisStack, "Min. time", nameof(ComProtocolConfig.MinMinutesNumberHyst), 0, 60, 1, "{0} min", minMinutesHystTouchEnded);

            var piStack = new StackLayout();
            // The inverted value makes the PI stack visible exactly when the hysteresis stack is
            // hidden.
            piStack.SetBinding(VisualElement.IsVisibleProperty, ViewHelper.GetBinding(selector, nameof(RadialItemsSelector.IsLeftSelected),
                new FunctionsConverter<bool, bool> { ConvertValueFunc = isHysteresis => !isHysteresis }));
            // The PI interval starts at 1 minute, not 0, while the PI band uses the same 0.5 to
            // 10° range as hysteresis.
            AddSlider(piStack, "PI interval", nameof(ComProtocolConfig.PiIntervalLength), 1, 60, 1, "{0} min", piIntervalLengthTouchEnded);
            AddSlider(piStack, "Min. time", nameof(ComProtocolConfig.MinMinutesNumberPi), 0, 60, 1, "{0} min", minMinutesPiTouchEnded);
            AddSlider(piStack, "PI band", nameof(ComProtocolConfig.PiBandwidth), 0.5, 10, 0.5, "{0:F1}°", piBandwidthTouchEnded);

            stack.Children.Add(hysteresisStack);
            stack.Children.Add(piStack);
            parent.Children.Add(stack);
        }

        /// <summary>
        /// Shared by all sliders: min, max and step set the slider's range and step, for example 0
        /// to 60 in steps of 1, and valueFormat goes with the label text to ViewHelper, which adds
        /// the labels and the slider to parent.
        /// </summary>
        static void AddSlider(StackLayout parent, string label, string configPath, double min, double max, double step, string valueFormat, Command touchEnded)
        {
            var slider = new StepSlider<double>
            {
                Style = SharedVisualConstants.GetStepSliderTempStyle<double>(),
                Step = step,
                MinValue = min,
                MaxValue = max,
                TouchEndedCommand = touchEnded
            };
            // The path is resolved by name at run time, so configPath must match a
            // ComProtocolConfig property; the nameof arguments at the call sites keep it in step
            // with renames.
            slider.SetBinding(StepSlider<double>.ValueProperty, ViewHelper.GetBinding(ComProtocolConfig.Instance, configPath));
            ViewHelper.AddRightLeftLabelsForSliderAndSlider(parent, label, slider, valueFormat);
        }
    }
}
