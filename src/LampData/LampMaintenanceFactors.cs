namespace UnifiedLuminaireDataTools.Impl.LampData
{
    using System;
    using M3DToolBox.Abstract.System;
    using M3DToolBox.Extensions;
    using UnifiedLuminaireDataTools.Abstract.LampData;
    using UnifiedLuminaireDataTools.Extensions;
    using UnifiedLuminaireDataTools.Impl.Common;

    public class LampMaintenanceFactors : ItemBase, ILampMaintenanceFactors
    {
        #region ILampMaintenanceFactors Members

        /// <summary>
        /// The lumen maintenance factors for the values of the <see cref="BurningTimes"/> (Y values).
        /// </summary>
        public double[] LumenFactors { get; set; } = Array.Empty<double>();

        /// <summary>
        /// The survival factors for the values of the <see cref="BurningTimes"/> (Y values).
        /// </summary>
        public double[] SurvivalFactors { get; set; } = Array.Empty<double>();

        /// <summary>
        /// The burning times (X values).
        /// </summary>
        public double[] BurningTimes { get; set; } = Array.Empty<double>();

        #endregion

        /// <summary>
        /// Each array carries its own count. The order (lumen, survival, burning times) must match
        /// Save. Element i of each factor array belongs to BurningTimes[i], but the lengths are not
        /// compared here.
        /// </summary>
        public override void Load(IBinaryReader reader)
        {
            LumenFactors = reader.ReadDoubleArrayWithCount();
            SurvivalFactors = reader.ReadDoubleArrayWithCount();
            BurningTimes = reader.ReadDoubleArrayWithCount();
        }

        /// <summary>
        /// Written in the same order Load reads.
        /// </summary>
        public override void Save(IBinaryWriter writer)
        {
            writer.WriteArrayWithCount(LumenFactors);
            writer.WriteArrayWithCount(SurvivalFactors);
            writer.WriteArrayWithCount(BurningTimes);
        }
    }
}
