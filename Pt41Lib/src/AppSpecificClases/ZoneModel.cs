/*
 * Holds the bindable state of one heating zone on top of ProgramModel, raising change
 * notifications through Set and RaisePropertyChanged so that dependent display properties such as
 * DisplayedTemp, ColorToBeShown and the min/max range refresh. Incoming protocol flag bytes are
 * decoded into device type, output state, manual mode, switch-off, priority and
 * keeping-temperature flags, and GetFlagsByte encodes most of them back. DesiredTemp comes from
 * one of three sources: the configured keeping temperature, ManuTemp in manual mode, or the
 * program temperature in auto mode. Setters cascade into each other, so the order in which flags
 * are assigned decides the final DesiredTemp.
 */
using System;
using Pt41Lib.Data;
using SharedHelpers;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.QuamemexModels;
using SharedProjectQuamemex.LocalizationManager;

namespace Pt41Lib.AppSpecificClases
{
    public class ZoneModel : ProgramModel, IEquatable<ZoneModel>
    {
        /// <summary>
        /// Captured once per instance from Xamarin.Forms Application.Current; only
        /// ShouldHaveBlueBackground reads it, for the navigation column count.
        /// </summary>
        private App currentApp = (App)Xamarin.Forms.Application.Current;

        private double _temporaryAutoTemp;
        public double TemporaryAutoTemp 
        { get => _temporaryAutoTemp;
            set
            {
                Set(ref _temporaryAutoTemp, value);
            }
        }

        /// <summary>
        /// Returns true only when ProgramTemp differs from PreviousProgramTemp by more than 0.01.
        /// For example, previous 21.0 and program 21.5 stores 21.5 in both PreviousProgramTemp and
        /// TemporaryAutoTemp. The change reaches DesiredTemp only in auto mode without keeping
        /// temperature.
        /// </summary>
        public override bool ProgramCouldHaveChanged()
        {
            // Every change of the days ends here: the zone's graph reads them again.
            RaisePropertyChanged(nameof(DayDatas));
            if (Math.Abs(this.PreviousProgramTemp - this.ProgramTemp) > 0.01)
            {
                this.PreviousProgramTemp = this.ProgramTemp;
                this.TemporaryAutoTemp = this.PreviousProgramTemp;

                if (IsManuMode == false && IsTempManagedByKeepingTemp == false)
                {
                    // The DesiredTemp setter calls SetTemp, which writes the same value back into
                    // TemporaryAutoTemp, so no further change follows.
                    DesiredTemp = TemporaryAutoTemp;
                }
                return true;
            }

            return false;
        }

        #region NotConnectedStuff
        private ZoneState _StateOfZone = ZoneState.StateNotSpecified;

        public ZoneModel() { }
        /// <summary>
        /// With ConnectedZonesCount 4, zones 1 to 4 are visible and zone 5 is not.
        /// </summary>
        public bool IsVisible => this.Id <= Pt41Config.Instance.ConnectedZonesCount;
        /// <summary>
        /// Keeping-temperature mode uses a fixed 3 to 39 range instead of the protocol's configured
        /// range; the setter of IsTempManagedByKeepingTemp raises both range properties.
        /// </summary>
        public double MinValueForTheZone => this.IsTempManagedByKeepingTemp ? 3 : ComProtocolConfig.Instance.TempRangeMin;
        public double MaxValueForTheZone => this.IsTempManagedByKeepingTemp ? 39 : ComProtocolConfig.Instance.TempRangeMax;
        public string DisplayedTemp
        {
            get
            {
                // An unknown state or a reading above 99 shows "!". Only sensors show a number,
                // with one decimal (21.46 becomes "21.5°"), and every other device type shows an
                // empty string.
                if (this.StateOfZone == ZoneState.StateNotSpecified || CurrentTemperature > 99)
                {
                    return "!";
                }

                if (this.ConnectedDevType == ConnectedDeviceType.Sensor)
                {
                    return CurrentTemperature.ToString("F1") + "°";
                }
                return "";
            }
        }
        public ShowedColor ColorToBeShown
        {
            get
            {
                // Switched off by the user wins over the output state: red, then green for output
                // on, else gray.
                if (this.WasSwitchedOffByUser)
                {
                    return ShowedColor.Red;
                }
                else if(this.StateOfZone == ZoneState.OtuputOn)
                {
                    return ShowedColor.Green;
                }
                return ShowedColor.Gray;
            }
        }
        public ZoneState StateOfZone
        {
            get => _StateOfZone;
            set
            {
                // Dependent display properties are raised even when Set reports no change.
                Set(ref _StateOfZone, value);
                RaisePropertyChanged("ColorToBeShown");
                RaisePropertyChanged("DisplayedTemp");
            }
        }
        /// <summary>
        /// Routes a new desired temperature into the store of the active mode. Under keeping
        /// temperature it does nothing, so the keeping value never overwrites ManuTemp or
        /// TemporaryAutoTemp.
        /// </summary>
        void SetTemp(double temp)
        {
            if (this.IsTempManagedByKeepingTemp)
            {
                return;
            }
            else if (IsManuMode)
            {
                ManuTemp = temp;
            }
            else
            {
                TemporaryAutoTemp = temp;
            }
        }
        /// <summary>
        /// Kept up to date by ActualiseKeepingTempVisibility: true only for a sensor that the user
        /// has not switched off.
        /// </summary>
        private bool _IsKeepingTempSetable;
        public bool IsKeepingTempSetable
        {
            get
            {
                return _IsKeepingTempSetable;
            }
            set
            {
                Set(ref _IsKeepingTempSetable, value);
            }
        }

        private ConnectedDeviceType _connectedDevType;
        public ConnectedDeviceType ConnectedDevType
        {
            get => _connectedDevType;
            // The device type feeds keeping-temperature settability, the displayed text, the name,
            // the background and program-scroll visibility, so each of these is recalculated or
            // raised here.
            set
            {
                Set(ref _connectedDevType, value);
                ActualiseKeepingTempVisibility();
                RaisePropertyChanged("DisplayedTemp");
                RaisePropertyChanged("Name");
                RaisePropertyChanged("ShouldHaveBlueBackground");
                RaisePropertyChanged("ShouldBeVisibleInProgramsScroll");
            }
        }

        /// <summary>
        /// Pumps, boilers and None are excluded, as are zones beyond the connected count.
        /// </summary>
        public bool ShouldBeVisibleInProgramsScroll => (this.Id <= Pt41Config.Instance.ConnectedZonesCount)
                                                        && (this.ConnectedDevType == ConnectedDeviceType.Thermostat || this.ConnectedDevType == ConnectedDeviceType.Sensor);

        /// <summary>
        /// Computed per read and not stored by SQLite. Boilers and pumps are always blue. In a
        /// one-column layout no other zone is blue; otherwise the zone is blue when it is the
        /// selected program.
        /// </summary>
        [SQLite.Ignore]
        public bool ShouldHaveBlueBackground
        {
            get
            {
                if (AppSpecificConstants.VisualConstants.DevicesWithBlueBackground.Contains(ConnectedDevType))
                {
                    return true;
                }
                if (currentApp.NavigationManager.ColCount == 1)
                {
                    return false;
                }
                return ComProtocolConfig.Instance.SelectedProgramId == Id;
            }
        }

        //Loaded automatically
        private bool _hasPriority;
        public bool HasPriority
        {
            get => _hasPriority;
            set
            {
                Set(ref _hasPriority, value);
            }
        }


        #region GetsInfoAboutCurrentProgram
        private double _currentTemperature;  //via zone response
        public double CurrentTemperature
        {
            get => _currentTemperature;
            set
            {
                Set(ref _currentTemperature, value);
                RaisePropertyChanged("DisplayedTemp");
            }
        }
        #endregion

        #region SET TEMP STUFF
        private double _DesiredTemp;
        [SQLite.Ignore]
        public double DesiredTemp
        {
            get => _DesiredTemp;
            set
            {
                // SetTemp runs only when the value actually changes, so repeating the same value
                // leaves the manual and auto stores untouched.
                if (Set(ref _DesiredTemp, value))
                {
                    SetTemp(value);
                }
            }
        }
        private bool _WasSwitchedOffByUser;
        public bool WasSwitchedOffByUser
        {
            get => _WasSwitchedOffByUser;
            set
            {
                // Switching off disables keeping-temperature settability and turns the colour red,
                // so both are refreshed on a real change.
                if (Set(ref _WasSwitchedOffByUser, value))
                {
                    ActualiseKeepingTempVisibility();
                    RaisePropertyChanged("ColorToBeShown");
                }
            }
        }

        private void ActualiseKeepingTempVisibility()
        {
            if (this.WasSwitchedOffByUser == true)
            {
                this.IsKeepingTempSetable = false;
            }
            else
            {
                if (this.ConnectedDevType == ConnectedDeviceType.Sensor)
                {
                    this.IsKeepingTempSetable = true;
                }
                else  //boiler / relay / pump
                {
                    this.IsKeepingTempSetable = false;
                }
            }
        }

        private bool _isManuMode;
        public bool IsManuMode
        {
            get => _isManuMode;
            set
            {
                // Mode changes are applied to DesiredTemp only on a real change while keeping
                // temperature is inactive. Otherwise the keeping value stays in force and the
                // mode's temperature is picked up later when keeping is turned off.
                if (Set(ref _isManuMode, value) && this.IsTempManagedByKeepingTemp == false)
                {
                    //prepnuto do auto → nastavit aktualní teplotu programu 
                    if (value == false)
                    {
                        TemporaryAutoTemp = this.ProgramTemp;
                        DesiredTemp = TemporaryAutoTemp;
                    }
                    //prepnuto do manu → nastavit manu teplotu
                    else
                    {
                        DesiredTemp = ManuTemp;
                    }
                }
            }
        }
        private double _manuTemp;
        public double ManuTemp
        {
            get => _manuTemp;
            set
            {
                Set(ref _manuTemp, value);
                // Assigning DesiredTemp calls SetTemp, which assigns ManuTemp the same value. The
                // 0.01 check then finds no difference, so the cycle stops after one round.
                if (IsManuMode == true && this.IsTempManagedByKeepingTemp == false)
                {
                    //set only if changed
                    if (Math.Abs(value - _DesiredTemp) > 0.01)
                    {
                        DesiredTemp = value;
                    }
                }
            }
        }

        private bool _isTempManagedByKeepingTemp;
        public bool IsTempManagedByKeepingTemp
        {
            get => _isTempManagedByKeepingTemp;
            set
            {
                // Entering keeping mode sets DesiredTemp to the configured KeepingTemp. Because
                // the flag is already stored, SetTemp ignores it, and leaving keeping mode
                // restores the auto or manual temperature.
                if (Set(ref _isTempManagedByKeepingTemp, value))
                {
                    RaisePropertyChanged("MinValueForTheZone");
                    RaisePropertyChanged("MaxValueForTheZone");
                    if (value == false)  //nema to byt udrzovaci teplota -> nastavim teplotu podle rezimu - auto..manu
                    {
                        if (IsManuMode == false)
                        {
                            TemporaryAutoTemp = this.ProgramTemp;
                            DesiredTemp = TemporaryAutoTemp;
                        }
                        else
                        {
                            DesiredTemp = ManuTemp;
                        }
                    }
                    else  //ma to byt udrzovaci teplota
                    {
                        DesiredTemp = ComProtocolConfig.Instance.KeepingTemp;
                    }
                }
            }
        }
        #endregion SET TEMP STUFF
        #endregion NotConnectedStuff

        #region DataFromComProtocol       
        /// <summary>
        /// Bit 5 marks a pump or boiler, and the Id decides which one. Ids 7, 15, 23… become a pump
        /// because (15 - 7) % 8 == 0, and Ids 8, 16, 24… become a boiler. Other Ids with bit 5 keep
        /// their type. When bit 5 clears on a former pump or boiler, it reverts to a sensor named
        /// after its zone number.
        /// </summary>
        public void LoadDataFromTenthRespFlags(byte flags)
        {
            if (BitHelper.IsBitSetToTrue(5, flags))  //pump or boiler
            {
                if ((Id - 7) % 8 == 0 && Id >= 7)
                {
                    this.ConnectedDevType = ConnectedDeviceType.Pump;
                    this.Name = Pt41Strings.Pump;
                }
                if (Id % 8 == 0 && Id >= 8)
                {
                    this.ConnectedDevType = ConnectedDeviceType.Boiler;
                    this.Name = Pt41Strings.Boiler;
                }
            }
            else if (this.ConnectedDevType == ConnectedDeviceType.Boiler || this.ConnectedDevType == ConnectedDeviceType.Pump)  //was set to pump/boiler before
            {
                this.ConnectedDevType = ConnectedDeviceType.Sensor;
                this.Name = string.Format("{0} {1}", Pt41Strings.Zone, this.Id);
            }

            // Bit 6 sets the output state first, and bit 7 then overrides it to not specified, so
            // StateOfZone may be raised twice.
            bool isOutputOn = BitHelper.IsBitSetToTrue(6, flags);

            this.StateOfZone = isOutputOn ? ZoneState.OtuputOn : ZoneState.OutputOff;

            if (BitHelper.IsBitSetToTrue(7, flags))  //tento zmena je pravdiva i pro boiler
            {
                this.StateOfZone = ZoneState.StateNotSpecified;
            }
        }

        /// <summary>
        /// Bits 0 and 4 are read inverted: a set bit means auto mode and no priority. Bit 5 chooses
        /// thermostat or sensor but never replaces a boiler or pump. IsManuMode is assigned before
        /// IsTempManagedByKeepingTemp, so the keeping flag assigned last settles DesiredTemp.
        /// </summary>
        public void LoadDataFromFlagsRespFlags(byte flags)
        {
            this.IsManuMode = !(BitHelper.IsBitSetToTrue(0, flags));  //opacna hodnota
            this.WasSwitchedOffByUser = BitHelper.IsBitSetToTrue(2, flags);
            this.HasPriority = !BitHelper.IsBitSetToTrue(4, flags);  //opacna hodnota
            if (BitHelper.IsBitSetToTrue(5, flags))
            {
                if (this.ConnectedDevType != ConnectedDeviceType.Boiler && this.ConnectedDevType != ConnectedDeviceType.Pump)
                {
                    this.ConnectedDevType = ConnectedDeviceType.Thermostat;
                }
            }
            else
            {
                //device type cant be changed when it is connected boiler or pump. It is handled in zone response
                if (this.ConnectedDevType != ConnectedDeviceType.Boiler && this.ConnectedDevType != ConnectedDeviceType.Pump)
                {
                    this.ConnectedDevType = ConnectedDeviceType.Sensor;
                }
            }
            this.IsTempManagedByKeepingTemp = BitHelper.IsBitSetToTrue(7, flags);
        }

        /// <summary>
        /// Mirrors LoadDataFromFlagsRespFlags but sets exactly one of bits 0 and 1 for auto or
        /// manual. For example, a manual, switched-off thermostat with priority and no keeping sets
        /// bits 1, 2 and 5. Bits 3 and 6 are never set.
        /// </summary>
        public byte GetFlagsByte()
        {
            byte flags = 0;
            //CommandNrZone mod = cma_rege    CommandNrZone manu = cma_rezi
            if (this.IsManuMode)
            {
                BitHelper.SetBitToOne(1, ref flags);
            }
            else
            {
                BitHelper.SetBitToOne(0, ref flags);
            }
            //off = cma_wadi
            if (this.WasSwitchedOffByUser)
            {
                BitHelper.SetBitToOne(2, ref flags);
            }
            //no priority  = cma_nopr
            if (this.HasPriority == false)
            {
                BitHelper.SetBitToOne(4, ref flags);
            }
            //cma_disc
            if (this.ConnectedDevType == ConnectedDeviceType.Thermostat)
            {
                BitHelper.SetBitToOne(5, ref flags);
            }
            //cooldown = cma_keep
            if (this.IsTempManagedByKeepingTemp)
            {
                BitHelper.SetBitToOne(7, ref flags);
            }

            return flags;
        }


        /// <summary>
        /// Single-line debug text listing Id, name, both temperatures, mode and switch flags,
        /// priority and device type.
        /// </summary>
        public override string ToString()
        {
            return $"number {Id} name {this.Name} auto temp {this.TemporaryAutoTemp} manu temp {this.ManuTemp} is auto {this.IsManuMode} is on {this.WasSwitchedOffByUser} is temp managed by const {this.IsTempManagedByKeepingTemp} has priority {this.HasPriority} conn device {this.ConnectedDevType}";
        }

        /// <summary>
        /// Compares the backing fields, Id and DayDatas, but not Name, TemporaryAutoTemp or
        /// ProgramTemp; doubles must match exactly through Equals.
        /// </summary>
        public bool Equals(ZoneModel other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this._StateOfZone == other._StateOfZone &&
                   this._IsKeepingTempSetable == other._IsKeepingTempSetable &&
                   this._connectedDevType == other._connectedDevType &&
                   this._hasPriority == other._hasPriority &&
                   this._currentTemperature.Equals(other._currentTemperature) &&
                   this._DesiredTemp.Equals(other._DesiredTemp) &&
                   this._WasSwitchedOffByUser == other._WasSwitchedOffByUser &&
                   this._isManuMode == other._isManuMode &&
                   this._manuTemp.Equals(other._manuTemp) &&
                   this._isTempManagedByKeepingTemp == other._isTempManagedByKeepingTemp &&
                   this.Id == other.Id &&
                   EnumerableComparer.IsEqual(other.DayDatas, this.DayDatas);
        }
        #endregion DataFromComProtocol
    }

    public enum ConnectedDeviceType { None, Thermostat, Pump, Boiler, Sensor }
    public enum ShowedColor { Green, Red, Gray }
    /// <summary>
    /// StateNotSpecified is the initial state and makes DisplayedTemp show "!".
    /// </summary>
    public enum ZoneState { OutputOff, OtuputOn, StateNotSpecified }
}
