using System.ComponentModel;
using SharedProjectQuamemex.QuamemexModels;

namespace SharedProjectQuamemex.Data
{
    /// <summary>
    /// App-wide data about the program (zone) being edited.
    /// </summary>
    public abstract class AppWidthDataBase<T> : INotifyPropertyChanged where T : ProgramModel
    {
        DayDataModel _selectedDayData;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract T SelectedProgramForEditing { get; }

        /// <summary>
        /// The day of SelectedProgramForEditing that is being edited.
        /// </summary>
        public DayDataModel SelectedDayData
        {
            get => _selectedDayData;
            set
            {
                _selectedDayData = value;
                RaisePropertyChanged(nameof(SelectedDayData));
            }
        }

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
