/*
 * Holds app-wide settings, reached through the static Instance. Any property change, including
 * inherited ones, starts an UpdateAsync of Instance. This happens only once Pt41ConfigRepository
 * exists and reports Initialized, so changes made before that are not written by this handler.
 */
using System;
using SharedProjectQuamemex.CustomTypes;
using System.ComponentModel;
using SharedProjectQuamemex.Helpers;

namespace Pt41Lib.Data
{
    public class Pt41Config : ConfigBase
    {
        public static Pt41Config Instance;
        /// <summary>
        /// Defaults to 8 zones until a value is set.
        /// </summary>
        byte _connectedZonesCount = 8;
        bool _isClipAccordingCurrentActive;
        public byte ConnectedZonesCount
        {
            get
            {
                return _connectedZonesCount;
            }
            set
            {
                Set(ref this._connectedZonesCount, value, nameof(ConnectedZonesCount));
            }
        }

        public bool IsClipAccordingCurrentActive
        {
            get
            {
                return this._isClipAccordingCurrentActive;
            }
            set
            {
                Set(ref this._isClipAccordingCurrentActive, value, nameof(IsClipAccordingCurrentActive));
            }
        }
        public Pt41Config()
        {
            PropertyChanged += async (object sender, PropertyChangedEventArgs args) =>
            {
                if (Pt41SpecificData.GetInstance().Pt41ConfigRepository != null &&
                Pt41SpecificData.GetInstance().Pt41ConfigRepository.Initialized)
                {
                    // Writes Instance, not sender, so changes persist only if Instance refers to
                    // this object.
                    await Pt41SpecificData.GetInstance().Pt41ConfigRepository.Connection.UpdateAsync(Instance);
                }
                
            };
        }
    }
}
