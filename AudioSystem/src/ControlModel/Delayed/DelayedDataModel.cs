/*
 * Holds a delay in three units (milliseconds, metres and feet), plus an air temperature and a
 * speed of sound, each with its own limit pair and change notice through NotificationObject. Each
 * value setter clamps to the limits it holds at that moment, so limits must be assigned before
 * values; otherwise a value clamps against the zero limits the fields start with. Milliseconds is
 * the unit the others are derived from. Metre and feet figures come from the ms figure and
 * SoundSpeed, and the ms figure maps to and from a whole-number scale step whose layout depends on
 * the project version in DataCollection.
 */
using System;

using ProjectHelpFiles.MVVMHelper;

namespace AudioSystem.ControlModel.Delayed
{
    public class DelayedDataModel : NotificationObject
    {
        public double DelayValueMs
        {
            get { return _delayValueMs; }
            // Out-of-range input is pinned, not rejected: 120 with a maximum of 100 is stored and
            // announced as 100, and the maximum is checked before the minimum.
            set
            {
                if (value > MaxDelayValueMs)
                {
                    value = MaxDelayValueMs;
                }
                else if (value < MinDelayValueMs)
                {
                    value = MinDelayValueMs;
                }

                _delayValueMs = value;
                RaisePropertyChange("DelayValueMs");
            }
        }


        /// <summary>
        /// Assigning a limit does not clamp DelayValueMs again; a value already outside a new limit
        /// stays until it is written again.
        /// </summary>
        public double MaxDelayValueMs
        {
            get { return _maxDelayValueMs; }
            set
            {
                _maxDelayValueMs = value;
                RaisePropertyChange("MaxDelayValueMs");
            }
        }


        public double MinDelayValueMs
        {
            get { return _minDelayValueMs; }
            set
            {
                _minDelayValueMs = value;
                RaisePropertyChange("MinDelayValueMs");
            }
        }



        public double DelayValueM
        {
            get { return _delayValueM; }
            // Same clamp as DelayValueMs, against the metre limits.
            set
            {
                if (value > MaxDelayValueM)
                {
                    value = MaxDelayValueM;
                }
                else if (value < MinDelayValueM)
                {
                    value = MinDelayValueM;
                }

                _delayValueM = value;
                RaisePropertyChange("DelayValueM");
            }
        }
        public double MaxDelayValueM
        {
            get { return _maxDelayValueM; }
            set
            {
                _maxDelayValueM = value;
                RaisePropertyChange("MaxDelayValueM");
            }
        }


        public double MinDelayValueM
        {
            get { return _minDelayValueM; }
            set
            {
                _minDelayValueM = value;
                RaisePropertyChange("MinDelayValueM");
            }
        }



        public double DelayValueFt
        {
            get { return _delayValueFt; }
            // Same clamp as DelayValueMs, against the feet limits.
            set
            {
                if (value > MaxDelayValueFt)
                {
                    value = MaxDelayValueFt;
                }
                else if (value < MinDelayValueFt)
                {
                    value = MinDelayValueFt;
                }

                _delayValueFt = value;
                RaisePropertyChange("DelayValueFt");
            }
        }
        public double MaxDelayValueFt
        {
            get { return _maxDelayValueFt; }
            set
            {
                _maxDelayValueFt = value;
                RaisePropertyChange("MaxDelayValueFt");
            }
        }


        public double MinDelayValueFt
        {
            get { return _minDelayValueFt; }
            set
            {
                _minDelayValueFt = value;
                RaisePropertyChange("MinDelayValueFt");
            }
        }



        public double TemperaturValue
        {
            get { return _temperatureValue; }
            // Clamped like the delay values; the view model reads this stored value back to derive
            // SoundSpeed, so the clamped temperature is what feeds the speed.
            set
            {
                if (value > MaxTemperatur)
                {
                    value = MaxTemperatur;
                }
                else if (value < MinTemperatur)
                {
                    value = MinTemperatur;
                }

                _temperatureValue = value;
                RaisePropertyChange("TemperaturValue");
            }
        }

        public double MaxTemperatur
        {
            get { return _maxTemperatur; }
            set
            {
                _maxTemperatur = value;
                RaisePropertyChange("MaxTemperatur");
            }
        }


        public double MinTemperatur
        {
            get { return _minTemperatur; }
            set
            {
                _minTemperatur = value;
                RaisePropertyChange("MinTemperatur");
            }
        }
        

        /// <summary>
        /// Metres per second used by every unit conversion below; changing it does not by itself
        /// update any stored delay or limit.
        /// </summary>
        public double SoundSpeed
        {
            get { return _soundSpeed; }
            set
            {
                _soundSpeed = value;
                RaisePropertyChange("SoundSpeed");
            }
        }

        private double _delayValueMs;
        private double _maxDelayValueMs;
        private double _minDelayValueMs;


        private double _delayValueM;
        private double _maxDelayValueM;
        private double _minDelayValueM;


        private double _delayValueFt;
        private double _maxDelayValueFt;
        private double _minDelayValueFt;


        private double _temperatureValue;
        private double _maxTemperatur;
        private double _minTemperatur;

        /// <summary>
        /// 343.65 is what the view model's formula 331.45 + 0.61 × temperature gives at 20 degrees,
        /// so conversions have a speed before any temperature is entered.
        /// </summary>
        private double _soundSpeed = 343.65;



        /// <summary>
        /// Outside project E713, the first 5000 steps are 0.01 ms each and later steps 1 ms each:
        /// 2500 gives 25 ms, 4999 gives 49.99 ms and 5000 gives 50 ms, so the two ranges join
        /// without a gap. E713 splits at 1000 instead: 999 gives 9.99 ms and 1000 gives 10 ms.
        /// </summary>
        public double ScaleValueToDisplayValue_Ms(double scaleValue)
        {
            double value = 0;

            if (AudioSystem.Data.DataCollection.Project_Version == (int)AudioSystem.Data.DataCollection.Project_VersionEnum.Project_E713)
            {
                if (scaleValue <= 999)
                {
                    value = scaleValue / 100;
                }
                else if (scaleValue > 999)
                {
                    value = scaleValue - 990;
                }
            }
            else
            {
                if (scaleValue <= 4999)
                {
                    value = scaleValue / 100;
                }
                else if (scaleValue > 4999)
                {
                    value = scaleValue - 4950;
                }
            }

            return value;
        }

        /// <summary>
        /// Inverse of ScaleValueToDisplayValue_Ms, rounded to the nearest step. Step counts above
        /// 65535 wrap around.
        /// </summary>
        public double DisplayValueToScaleValue_Ms(double displayValue)
        {
            double value = 0;

            // The split is on the display value, 10 ms for E713 and 50 ms otherwise, which lines
            // up with the step boundaries. For example, 12.34 ms (below 50) gives step 1234, and
            // 60 ms gives 60 + 4950 = 5010.
            if (AudioSystem.Data.DataCollection.Project_Version == (int)AudioSystem.Data.DataCollection.Project_VersionEnum.Project_E713)
            {
                if (displayValue < 10)
                {
                    value = (UInt16)Math.Round(displayValue * 100);
                }
                else
                {
                    value = (UInt16)Math.Round(displayValue + 990);
                }
            }
            else
            {
                if (displayValue < 50)
                {
                    value = (UInt16)Math.Round(displayValue * 100);
                }
                else
                {
                    value = (UInt16)Math.Round(displayValue + 4950);
                }
            }


            return value;
        }


        /// <summary>
        /// Delay time becomes the distance sound travels in it: 10 ms at 343.65 m/s is 3.4365 m.
        /// </summary>
        public double DisplayValueMsToM(double displayValue_Ms)
        {
            return displayValue_Ms / 1000 * SoundSpeed;
        }
        public double DisplayValueMToMS(double displayValue_M)
        {
            return (displayValue_M / SoundSpeed) * 1000;
        }


        /// <summary>
        /// The same distance is scaled by 3.28083989501 ft per metre, so 10 ms at the default speed
        /// is about 11.27 ft; DisplayValueFtToMS goes back using 0.3048 m per foot.
        /// </summary>
        public double DisplayValueMsToFt(double displayValue_Ms)
        {
            return displayValue_Ms / 1000 * SoundSpeed * 3.28083989501;
        }
        public double DisplayValueFtToMS(double displayValue_Ft)
        {
            return displayValue_Ft * 0.3048 / SoundSpeed * 1000;
        }




        /// <summary>
        /// The ms limits are returned as stored, while the metre and feet getters below recompute
        /// their limits from the ms limits at the current SoundSpeed, not from MaxDelayValueM or
        /// MaxDelayValueFt.
        /// </summary>
        public double GetMaxMs()
        {
            return MaxDelayValueMs;
        }
        public double GetMinMs()
        {
            return MinDelayValueMs;
        }

        public double GetMaxM()
        {
            return DisplayValueMsToM(MaxDelayValueMs);
        }


        public double GetMinM()
        {
            return DisplayValueMsToM(MinDelayValueMs);
        }



        public double GetMaxFt()
        {
            return DisplayValueMsToFt(MaxDelayValueMs);
        }
        public double GetMinFt()
        {
            return DisplayValueMsToFt(MinDelayValueMs);
        }
    }
}
