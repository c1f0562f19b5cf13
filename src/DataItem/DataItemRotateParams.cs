using M3DToolBox.Abstract.CompoundFile;
using M3DToolBox.Abstract.DIALux;
using UnifiedLuminaireDataTools.Abstract;
using UnifiedLuminaireDataTools.Abstract.Common;
using UnifiedLuminaireDataTools.Abstract.DataItem;
using UnifiedLuminaireDataTools.Impl.Common;

namespace UnifiedLuminaireDataTools.Impl.DataItem
{
    /// <summary>
    /// Class for data item rotate parameters.
    /// </summary>
    public class DataItemRotateParams : ItemBase, IDataItemRotateParams
    {
        /// <summary>
        /// The single axis parameters.
        /// </summary>
        public IAxisData[] AxisParams { get; set; }

        /// <summary>
        /// true if any axis of the data item can be rotated.
        /// </summary>
        public bool IsRotatable => AxisParams[0].IsRotatable
                                   || AxisParams[1].IsRotatable
                                   || AxisParams[2].IsRotatable;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DataItemRotateParams()
        {
            // Three axes, each not rotatable by default, with a range of -180 to 180 and a step of
            // 0.1. That gives (180 - (-180)) / 0.1 = 3600 steps per axis.
            AxisParams = new IAxisData[3]
            {
                new AxisData
                {
                    IsRotatable = false,
                    Default = 0,
                    Max = 180.0,
                    Min = -180.0,
                    Step = 0.1
                },
                new AxisData
                {
                    IsRotatable = false,
                    Default = 0,
                    Max = 180.0,
                    Min = -180.0,
                    Step = 0.1
                },
                new AxisData
                {
                    IsRotatable = false,
                    Default = 0,
                    Max = 180.0,
                    Min = -180.0,
                    Step = 0.1
                }
            };
        }

        /// <summary>
        /// Constructor with an other instance of the same interface.
        /// </summary>
        /// <param name="other"></param>
        public DataItemRotateParams(IDataItemRotateParams other)
        {
            // The copy keeps the source's axis count. IsRotatable, Load and Save need at least
            // three entries.
            AxisParams = new IAxisData[other.AxisParams.Length];
            for(int i=0;i<other.AxisParams.Length;++i)
            {
                AxisParams[i] = new AxisData(other.AxisParams[i]);
            }
        }

        /// <summary>
        /// Constructor from the M3DToolBox interface.
        /// </summary>
        /// <param name="other"></param>
        public DataItemRotateParams(IUldDataItemRotateParams other)
        {
            // Each axis becomes a new AxisData, so later changes to the source axes do not reach
            // this object.
            AxisParams = new IAxisData[other.AxisParams.Length];
            for (int i = 0; i < other.AxisParams.Length; ++i)
            {
                AxisParams[i] = new AxisData(other.AxisParams[i]);
            }
        }

        /// <summary>
        /// Loads an item from a binary data source.
        /// </summary>
        /// <param name="reader">Source binary data reader.</param>
        public override void Load(M3DToolBox.Abstract.System.IBinaryReader reader)
        {
            // Exactly three axes are read, 3 * 36 = 108 bytes, and they replace the existing
            // entries. The array must already hold at least three slots.
            for(int i=0;i<3;++i)
            {
                AxisParams[i] = new AxisData();
                AxisParams[i].Load(reader);
            }
        }

        /// <summary>
        /// Saves an item to a binary data target.
        /// </summary>
        /// <param name="writer">Target binary data writer.</param>
        public override void Save(M3DToolBox.Abstract.System.IBinaryWriter writer)
        {
            // Exactly three axes are written, matching Load. Any entries beyond the third are not
            // saved.
            for (int i = 0; i < 3; ++i)
            {
                AxisParams[i].Save(writer);
            }
        }
    }
}
