/*
 * Edits the user's settings: OnNavigatedTo copies each stored setting into its control, and
 * OnNavigatedFrom copies the controls back, so changes are saved when the user leaves the page.
 * The two pickers list enum names, which round-trip through ToString and Enum.Parse.
 */
namespace PhoneAppDatabaseTest
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using System.Windows.Navigation;
    using Microsoft.Phone.Controls;

    public partial class SettingsPage : PhoneApplicationPage
    {
        public SettingsPage()
        {
            InitializeComponent();
            // The pickers hold enum member names as strings, which is why OnNavigatedTo selects
            // with ToString and OnNavigatedFrom converts back with Enum.Parse.
            MetabolismPicker.ItemsSource = Enum<MetabolismEnum>.GetNames();
            FrameSizePicker.ItemsSource = Enum<FrameSizeEnum>.GetNames();
        }

        private void SliderFloat_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Snaps the slider to one decimal place; Math.Round rounds half to even, so for
            // example 3.14 becomes 3.1.
            slider.Value = System.Math.Round(slider.Value, 1);
        }

        private void SliderInt_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // Snaps to a whole number, rounding half to even, so 72.5 becomes 72 and 72.6 becomes
            // 73.
            slider.Value = System.Math.Round(slider.Value);
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);
            int steadyState;
            // Text that is not an integer leaves the stored value as it was; the same holds for
            // the target weight below.
            if (int.TryParse(SteadyState.Text, out steadyState))
                Models.Settings.SteadyState.Value = steadyState;
            Models.Settings.DeterminedBy.Value = HeuristicButton.IsChecked.Value ? DeterminationEnum.Heuristic : DeterminationEnum.Predictive;
            Models.Settings.FrameSize.Value = (FrameSizeEnum)Enum.Parse(typeof(FrameSizeEnum), FrameSizePicker.SelectedItem.ToString(), true);
            Models.Settings.Metabolism.Value = (MetabolismEnum)Enum.Parse(typeof(MetabolismEnum), MetabolismPicker.SelectedItem.ToString(), true);
            // The cast drops any fraction, so 70.9 is stored as 70.
            Models.Settings.HeightInches.Value = (int)HeightSlider.Value;
            Models.Settings.Sex.Value = MaleButton.IsChecked.Value ? SexEnum.Male : SexEnum.Female;
            int targetWeight;
            if (int.TryParse(TargetWeightTextBox.Text, out targetWeight))
                Models.Settings.TargetWeight.Value = targetWeight;
            Models.Settings.TargetBodyFat.Value = TargetBodyFatSlider.Value;
            Models.Settings.WeightChangeRate.Value = TargetRateSlider.Value;
            // Only the time of day is kept from the picker's DateTime, so 06:30 on any date is
            // stored as 06:30.
            Models.Settings.FirstMeal.Value = WakeupTime.Value.Value.TimeOfDay;
            Models.Settings.LastMeal.Value = LastMealTime.Value.Value.TimeOfDay;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            SteadyState.Text = Models.Settings.SteadyState.Value.ToString();
            if (Models.Settings.DeterminedBy.Value == DeterminationEnum.Heuristic)
                HeuristicButton.IsChecked = true;
            else
                PredictiveButton.IsChecked = true;
            FrameSizePicker.SelectedItem = Models.Settings.FrameSize.Value.ToString();
            MetabolismPicker.SelectedItem = Models.Settings.Metabolism.Value.ToString();
            HeightSlider.Value = Models.Settings.HeightInches.Value;
            if (Models.Settings.Sex.Value == SexEnum.Male)
                MaleButton.IsChecked = true;
            else
                FemaleButton.IsChecked = true;
            TargetWeightTextBox.Text = Models.Settings.TargetWeight.Value.ToString();
            TargetBodyFatSlider.Value = Models.Settings.TargetBodyFat.Value;
            TargetRateSlider.Value = Models.Settings.WeightChangeRate.Value;
            // Stored times are placed on today's date so the time pickers can show them; saving
            // drops the date part again.
            WakeupTime.Value = DateTime.Today + Models.Settings.FirstMeal.Value;
            LastMealTime.Value = DateTime.Today + Models.Settings.LastMeal.Value;
        }
    }
}
