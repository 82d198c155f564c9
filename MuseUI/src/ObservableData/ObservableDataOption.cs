/*
 * Holds the shown and recording flags, the name and the colour for one chart series. It raises
 * PropertyChanged when a settable value actually changes, so bound views can react.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MuseUI.ObservableData
{
    public class ObservableDataOption : INotifyPropertyChanged
    {
        #region Variables
        private bool _isShown;
        private bool _isRecording;
        private string _optionName;
        private Color _seriesColour;
        #endregion

        #region Constructor
        public ObservableDataOption(string optionName, bool isShown, Color colour, bool isRecording)
        {
            _optionName = optionName;
            _isShown = isShown;
            _isRecording = isRecording;
            _seriesColour = colour;
        }
        #endregion

        #region Properties
        public Color SeriesColour { get { return _seriesColour; } }
        /// <summary>
        /// Names are passed explicitly because SetField is what calls NotifyPropertyChanged, so its
        /// CallerMemberName default would give "SetField".
        /// </summary>
        public bool IsRecording { get { return _isRecording; } set { SetField(ref _isRecording, value, "IsRecording"); } }
        public bool IsShown { get { return _isShown; } set { SetField(ref _isShown, value, "IsShown"); } }
        public string OptionName { get { return _optionName; } set { SetField(ref _optionName, value, "OptionName"); } }
        #endregion

        #region Functions
        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Setting an equal value returns false and raises no event, so a redundant set does
            // not notify bindings. EqualityComparer<T>.Default compares bools and strings by
            // value.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            NotifyPropertyChanged(propertyName);
            return true;
        }

        #endregion
    }
}
