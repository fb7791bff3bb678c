/*
 * Compile-time bounds for volume, level, times, ratios, thresholds, frequency, gain, Q and alpha,
 * shared as public constants.
 */
namespace MyCommonFiles.MyModelClass.MyDataLimit
{
    /// <summary>
    /// 数据的大小限制
    /// </summary>
    public class DataLimit
    {

        public const double maxVolume = 12;
        public const double minVolume = -80;
        public const double maxLevel = 6;
        public const double minLevel = -60;
        public const double maxOtMs = 1200;
        public const double minMs = 0;


        public const double maxlimitratio = 20;
        public const double minlimitratio = 1;


        public const double maxLimitStartTime = 200;
        public const double minLimitStartTime = 0.3;

        public const double maxLimitReleaseTime = 5000;
        public const double minLimitReleaseTime = 50;

        public const double maxCompressThreshold = 20;
        public const double minCompressThreshold = -60;


        public const double maxCompressRatio = 128;
        public const double minCompressRatio = 1;

        /// <summary>
        /// The ±20 gain span is what GainScaleToValue yields for scales 0 to 400, since 0.1*400 -
        /// 20 = 20.
        /// </summary>
        public const double maxFreq = 20000;
        public const double minFreq = 10;
        public const double maxGain = 20;
        public const double minGain = -20;
        public const double minAGain = -30;
        /// <summary>
        /// QValueScaleToValue gives about 28.852 at scale 0 (bandwidth 0.05) and about 0.404 at
        /// scale 295 (bandwidth 3.0).
        /// </summary>
        public const double maxQValue = 28.852;
        public const double minQValue = 0.404;
        public const double maxDEQStartTime = 200;
        public const double minDEQtStartTime = 0.3;
        public const double maxAlpha = 10;
        public const double minAlpha = 0;

    }
}
