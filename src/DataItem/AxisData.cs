using System.Linq;
using M3DToolBox.Abstract.System;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    /// <summary>
    /// Class with axis data for data items.
    /// </summary>
    public class AxisData : ItemBase, IAxisData
    {
        /// <summary>
        /// true if the axis is rotatable.
        /// </summary>
        public bool IsRotatable { get; set; }

        /// <summary>
        /// Minimum value.
        /// </summary>
        public double Min { get; set; }

        /// <summary>
        /// Maximum value.
        /// </summary>
        public double Max { get; set; }

        /// <summary>
        /// Step size.
        /// </summary>
        public double Step { get; set; }

        /// <summary>
        /// Default value.
        /// </summary>
        public double Default { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AxisData()
        {
        }

        /// <summary>
        /// Constructor with an other instance of the same interface.
        /// </summary>
        /// <param name="other"></param>
        public AxisData(IAxisData other)
        {
            // Copies all five values, so other must not be null.
            IsRotatable = other.IsRotatable;
            Min = other.Min;
            Max = other.Max;
            Step = other.Step;
            Default = other.Default;
        }

        /// <summary>
        /// Constructor from the M3DToolBox interface.
        /// </summary>
        /// <param name="other">The instance to copy.</param>
        public AxisData(M3DToolBox.Impl.DIALux.AxisData other)
        {
            // Same field-by-field copy, from the M3DToolBox type.
            IsRotatable = other.IsRotatable;
            Min = other.Min;
            Max = other.Max;
            Step = other.Step;
            Default = other.Default;
        }

        /// <summary>
        /// Loads an item from a binary data source.
        /// </summary>
        /// <param name="reader">Source binary data reader.</param>
        public override void Load(IBinaryReader reader)
        {
            // The flag is stored as a 32-bit integer, and any nonzero value reads as true. One
            // axis record is 4 + 4 * 8 = 36 bytes.
            IsRotatable = reader.ReadInt32() != 0;
            Min = reader.ReadDouble();
            Max = reader.ReadDouble();
            Step = reader.ReadDouble();
            Default = reader.ReadDouble();
        }

        /// <summary>
        /// Saves an item to a binary data target.
        /// </summary>
        /// <param name="writer">Target binary data writer.</param>
        public override void Save(IBinaryWriter writer)
        {
            // Writes 1 or 0, then the doubles in the order Load reads them.
            writer.Write(IsRotatable ? 1 : 0);
            writer.Write(Min);
            writer.Write(Max);
            writer.Write(Step);
            writer.Write(Default);
        }
    }
}
